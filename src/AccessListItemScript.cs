/*
 * Drives one list row's look and selection through the ACCESS message bus. Init finds the
 * enclosing scroll panel, list and optional combobox, then subscribes to raycast, "ListItem" and
 * the list's selection-set messages, and OnDestroy removes the same subscriptions. A raycast hit
 * on the row is passed on to whatever lies behind it, and this sets isInput. Update then turns the
 * pointer state into a style and announces the row, and every row's OnListItem sets isOn so that
 * only the announced row is selected.
 */
using ACCESS.Attributes;
using ACCESS.Message;
using UnityEngine;

[Group("Layout/ListItem")]
public class AccessListItemScript : AccessStyleScript {
	private AccessListScript list;
	private AccessScrollPanelScript scrollPanel;
	private AccessComboboxScript combobox;
	private bool isInput;

	/// <summary>
	/// Position in the list, compared with list.sel and written to list.activeSel; it is -1 until
	/// assigned.
	/// </summary>
	internal int index = -1;

	public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
		type = AccessLayoutType.ListItem;
		
		base.Parse(_parent, true);

		textScript = _Transform().GetComponentInChildren<AccessTextScript>();

		ParseChildren();
	}

	public override void Init() {
		// Assumes a ScrollPanel ancestor that itself has a List ancestor; if either is missing,
		// the casts or member accesses that follow fail.
		scrollPanel = (AccessScrollPanelScript)FindParentOfType(AccessLayoutType.ScrollPanel);
		list = (AccessListScript)scrollPanel.FindParentOfType(AccessLayoutType.List);

		if (list.parent.type == AccessLayoutType.Combobox)
			combobox = (AccessComboboxScript)list.parent;

		// A row without a collider can't be raycast, so it stays in input mode and skips the
		// raycast and "ListItem" subscriptions.
		if (_Collider(false)) {
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);

			Manager.MessageRegister<AccessListItemScript>(this, "ListItem", OnListItem);
		}
		else isInput = true;

		Manager.MessageRegister<AccessListScript>(this, list.selSetMessageName, OnListSelSet);
	}

	protected void Start() {
		Init();
	}

	protected void Update() {
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates))
			return;

		// A row with a collider clears isInput after one pass, so OnRaycast must set it again for
		// the next frame.
		if (isInput) {
			if ((AccessInputManager.GetMouseButtonDown(0)))
				list.isPressed = true;

			if (list.isPressed && (AccessInputManager.GetMouseButton(0))) {
				State = isOn ? AccessStyleState.SelectedHover : AccessStyleState.Hover;

				// Every subscribed row receives this, so the sender turns on and all the others
				// turn off.
				Manager.MessageCall(this, "ListItem", this);
			}
			else State = isOn ? AccessStyleState.SelectedPressed : AccessStyleState.Pressed;

			if (_Collider(false)) isInput = false;
		}
		else State = isOn ? AccessStyleState.Selected : AccessStyleState.Normal;
	}

	void OnDestroy() {
		if (_Collider(false)) {
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
			
			Manager.MessageUnRegister<AccessListItemScript>(this, "ListItem", OnListItem);
		}

		Manager.MessageUnRegister<AccessListScript>(this, list.selSetMessageName, OnListSelSet);
	}

	void OnRaycast(RaycastHit hit, Transform hitedTransform) {
		if (hitedTransform == _Transform()) {
			RaycastHit scrollPanelHit;
			// Casts from the hit point against the surface normal to find what lies behind the
			// row.
			bool raycasted = Physics.Raycast(hit.point, -hit.normal, out scrollPanelHit, Mathf.Infinity);
			if (raycasted)
			{
				AccessLayoutScript scrollPanelScript = scrollPanelHit.collider.GetComponent<AccessLayoutScript>();
				// Only hits on this row's own scroll panel, its combobox or a direct child of that
				// combobox are forwarded; all others are dropped.
				if (scrollPanelScript == scrollPanel || (combobox != null && (scrollPanelScript == combobox || (scrollPanelScript != null && scrollPanelScript.parent == combobox))))	{
					if (scrollPanelScript == scrollPanel)
						isInput = true;

					Manager.MessageCall(this, "AGUI_OnSomethingRaycasted", scrollPanelHit, scrollPanelHit.collider.transform);
				}
			}
		}
	}

	void OnListItem(AccessListItemScript listItem) {
		if (listItem == this) {
			isOn = true;

			list.activeSel = index;
		}
		else isOn = false;
	}

	/// <summary>
	/// Keeps isOn in step when the list's selection is set directly.
	/// </summary>
	void OnListSelSet(AccessListScript list) {
		if (index == list.sel) isOn = true;
		else isOn = false;
	}
}
