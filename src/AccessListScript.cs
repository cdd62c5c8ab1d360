/*
 * Runs a list layout that keeps exactly one row under its table for each string in items. It
 * labels the rows, marks the row at sel as on, and sizes its own height to fit up to numItemsShown
 * rows. Setting Selection takes effect immediately and sends selSetMessageName. A left-button
 * release while isPressed commits activeSel and sends selChangedMessageName only when the value
 * changed. AddItem and EditItem rebuild everything through Recreate.
 */
using System.Collections.Generic;
using ACCESS.Attributes;
using UnityEngine;
using ACCESS.FSM;
using ACCESS.Message;

[Group("Layout/List")]
public class AccessListScript : AccessStyleScript {

	public int sel = 0;
	public ACCESS.Message.MessageName selChangedMessageName;
	public ACCESS.Message.MessageName selSetMessageName;
	public int numItemsShown;
	public GameObject listRowPrefab;
	/// <summary>
	/// Pending selection; it becomes sel on release. -1 means none has been chosen yet.
	/// </summary>
	internal int activeSel = -1;
	public List<string> items = new List<string>();
	internal bool isPressed = false;
	[HideInInspector] public bool isEditorUnfoldList = false;
	[HideInInspector] public bool isEditorUnfoldItems = false;
	[HideInInspector] public bool isNumItemsEdited = false;
	[HideInInspector] public int numItems = 0;

	public int Selection {
		get {
			return sel;
		}
		set {
			// Values at or past items.Count are ignored and no message is sent.
			if(value < items.Count) { 
				sel = activeSel = value;
				ACCESS.Message.Manager.MessageCall<AccessListScript>(this, selSetMessageName, this);
			}
		}
	}

	public override void Parse (AccessLayoutScript _parent, bool doParent = true) {
		AccessScrollViewScript scrollView = GetComponentInChildren<AccessScrollViewScript>();
		AccessScrollPanelScript scrollPanel = scrollView.GetComponentInChildren<AccessScrollPanelScript>();

		// Height must be set before base.Parse reads it. Example: row height 30, numItemsShown 5,
		// 8 items and scroll padding 4+4 gives 30*5+8 = 158; with 3 items it gives 98. When
		// numItemsShown is 0, height is left as configured.
		if(numItemsShown > 0) { 
			int numItemsShownLocal;
			if(items.Count > numItemsShown) {
				numItemsShownLocal = numItemsShown;
			} else {
				numItemsShownLocal = items.Count;
			}

			height = listRowPrefab.GetComponent<AccessRowScript>().height * numItemsShownLocal + scrollView.PaddingTop + scrollView.PaddingBottom;
		}

		type = AccessLayoutType.List;
		base.Parse (_parent);

		// Each scroll button step moves by one row, converted to world units.
		scrollView.deltaScrollButtons = new Vector2(0f, (listRowPrefab.GetComponent<AccessRowScript>().height)*guiScript.ratioScreenToWorld.y);

		AccessTableScript table = GetComponentInChildren<AccessTableScript>();
		AccessRowScript[] rows = table.GetComponentsInChildren<AccessRowScript>();
		// Surplus rows are destroyed from the end and missing ones are instantiated as
		// "Row"+index, then the rows are fetched again so labels follow child order.
		if(rows.Length > items.Count) {
			for(int i = rows.Length - 1; i >= items.Count; i--) {
				AccessRowScript row = rows[i];
				DestroyImmediate(row.gameObject);
			}
		} else if(rows.Length < items.Count) {
			for(int i = rows.Length; i < items.Count; i++) {
				GameObject row = (GameObject)Instantiate(listRowPrefab);
				row.name = "Row" + i;
				row.transform.parent = table._Transform();
			}
		}

		rows = table.GetComponentsInChildren<AccessRowScript>();
		for(int i = 0; i < rows.Length; i++) {
			AccessRowScript row = rows[i];
			AccessListItemScript listItem = row.GetComponentInChildren<AccessListItemScript>();
			AccessTextScript listItemText = listItem.GetComponentInChildren<AccessTextScript>();
			listItem.index = i;
			if(i == sel) {
				listItem.isOn = true;
			} else {
				listItem.isOn = false;
			}
			listItemText.text = items[i];
		}

		// Rows get their labels and on-state before they are parsed.
		ParseChildren();

		for(int i = 0; i < rows.Length; i++) {
			AccessRowScript row = rows[i];
			AccessListItemScript listItem = row.GetComponentInChildren<AccessListItemScript>();
			// Culling runs after ParseChildren, because only then does the scroll panel's rect
			// hold its parsed value.
			listItem.SetCull(scrollPanel.rect, new Vector4(0f, 10f, 0f, 10f));
		}
	}

	protected void Update() {
		// When FSM gating is used, input is ignored unless one of the listed states is active.
		if(usingFsm && !FSMCore.IsAnyStateActive(fsmStates))
			return;

		if(AccessInputManager.GetMouseButtonUp(0) && isPressed) {
			isPressed = false;
			if(activeSel != sel) {
				sel = activeSel;
				ACCESS.Message.Manager.MessageCall<AccessListScript>(this, selChangedMessageName, this);
			}
		}	
	}

	public void AddItem(string text) {
		items.Add(text);
		Recreate ();
	}

	public void EditItem(int index, string text) {
		items[index] = text;
		Recreate ();
	}

	public void ScrollToItem(int index) {
		AccessScrollPanelScript itemArea = GetComponentInChildren<AccessScrollPanelScript>();

		Vector2 scrollPos;
		scrollPos = new Vector2();
		// Position 1 is the top of the list; e.g. index 2 of 8 gives 1 - 2/8 = 0.75.
		scrollPos.y = 1f - (float)index/(float)items.Count;

		itemArea.ScrollToPos(scrollPos);
	}

}
