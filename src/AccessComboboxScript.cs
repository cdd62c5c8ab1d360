/*
 * Combobox built from a text input, a button and a drop-down list. Parse finds the list or
 * instantiates one, places it under the box, shows the selected item's text, and after the
 * children are parsed hides the list unless it is open. The button toggles the list, and picking
 * an item copies its text and closes it. In editable modes Enter either rewrites the selected item
 * or appends a new one. OnDestroy unregisters the same handlers that Start registers, using the
 * same mode test.
 */
using UnityEngine;
using ACCESS.Message;
using ACCESS.Attributes;
using ACCESS.FSM;

[Group("Layout/Combobox")]
public class AccessComboboxScript : AccessStyleScript
{
	/// <summary>
	/// NOT_EDITABLE uses press and hover styling. The two editable modes take text focus and differ
	/// only in what Enter does.
	/// </summary>
	public enum Mode
	{
		NOT_EDITABLE = 0,
		EDITABLE_EDIT_ITEMS,
		EDITABLE_ADD_ITEMS
	}

	public Mode mode;
	public GameObject listPrefab;

	[HideInInspector]
	public bool isEditorUnfoldCombobox = false;

	AccessButtonScript button;
	AccessListScript list;

	/// <summary>
	/// Kept across re-parses: Parse shows the list for layout, then restores this visibility.
	/// </summary>
	bool isListShown;

	// Only for not editable mode
	bool isPressed;
	bool isInput;

	#region VIRTUAL_FUNCTIONS
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.Combobox;
		base.Parse(_parent, true);

		textScript = _Transform().GetComponentInChildren<AccessTextInputScript>();
		button = _Transform().GetComponentInChildren<AccessButtonScript>();

		foreach (Transform child in _Transform())
		{
			list = child.GetComponent<AccessListScript>();
			if (list != null) break;
		}

		if (list == null)
		{
			GameObject obj;

			// Only runs when no direct child has an AccessListScript. The prefab must carry one.
			obj = (GameObject)Instantiate(listPrefab);
			obj.transform.parent = _Transform();
			list = obj.GetComponent<AccessListScript>();
		}

		// The list is active during the parse so its layout is computed. spacingTop equal to the
		// box height places it below the box.
		list.gameObject.SetActive(true);
		list.fill = Fill.X;
		list.alignVertical = AlignVertical.TOP;
		list.spacingTop = height;

		// Skips a negative selection and an empty list.
		if (list.Selection >= 0 && list.items.Count > 0) textScript.text = list.items[list.Selection];

		ParseChildren();

		list.gameObject.SetActive(isListShown);
	}

	void Start()
	{
		if (_Collider(false))
		{
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else
		{
			isInput = true;
		}

		if (mode != Mode.NOT_EDITABLE)
		{
			Manager.MessageRegister<AccessLayoutScript, Vector2>(this, MessageName.Access_GUILayout_TextInputGetFocus, OnTextInputGetFocus);
			// The cast expects the text input found in Parse.
			Manager.MessageRegister<AccessTextInputScript>(this, ((AccessTextInputScript)textScript).enterMessageName, OnTextEnter);
		}

		Manager.MessageRegister<AccessButtonBaseScript>(this, button.buttonDownMessageName, OnButtonDown);
		Manager.MessageRegister<AccessListScript>(this, list.selChangedMessageName, OnSelChanged);
		Manager.MessageRegister<AccessListScript>(this, list.selSetMessageName, OnSelSet);
	}

	void Update()
	{
		if (usingFsm && !FSMCore.IsAnyStateActive(fsmStates)) return;

		if (mode == Mode.NOT_EDITABLE)
		{
			if (AccessInputManager.GetMouseButtonUp(0)) isPressed = false;

			if (isInput)
			{
				if (AccessInputManager.GetMouseButtonDown(0)) isPressed = true;

				if (isPressed)
				{
					State = AccessStyleState.ACTIVE;
				}
				else
				{
					State = AccessStyleState.HOVER;
				}

				// Marks the inner button as having the pointer while the pointer is anywhere over
				// the box.
				button.isInput = true;
			}
			else
			{
				State = AccessStyleState.NORMAL;
			}
		}
		else
		{
			if (isInput)
			{
				if (AccessInputManager.GetMouseButtonDown(0))
				{
					Vector2 pos;

					// Converts the mouse position to world space at the box's depth and broadcasts
					// focus with that point. Every listener gets it, and OnTextInputGetFocus
					// unfocuses every other combobox.
					pos = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(AccessInputManager.mousePosition.x, AccessInputManager.mousePosition.y, _Transform().position.z));
					Manager.MessageCall(this, MessageName.Access_GUILayout_TextInputGetFocus, (AccessLayoutScript)this, pos);
				}
				
				if (!isFocused)
				{
					State = AccessStyleState.HOVER;
				}
			}
			else
			{
				if (!isFocused)
				{
					State = AccessStyleState.NORMAL;
				}
			}
		}

		// As in the checkbox, with a collider the pointer flag lasts one frame unless a new
		// raycast message arrives.
		if (_Collider(false)) isInput = false;
	}

	void OnDestroy()
	{
		if (_Collider(false))
		{
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}

		if (mode != Mode.NOT_EDITABLE)
		{
			Manager.MessageUnRegister<AccessLayoutScript, Vector2>(this, MessageName.Access_GUILayout_TextInputGetFocus, OnTextInputGetFocus);
			Manager.MessageUnRegister<AccessTextInputScript>(this, ((AccessTextInputScript)textScript).enterMessageName, OnTextEnter);
		}
		
		Manager.MessageUnRegister<AccessButtonBaseScript>(this, button.buttonDownMessageName, OnButtonDown);
		Manager.MessageUnRegister<AccessListScript>(this, list.selChangedMessageName, OnSelChanged);
		Manager.MessageUnRegister<AccessListScript>(this, list.selSetMessageName, OnSelSet);
	}
	#endregion

	#region PRIVATE_FUNCTIONS
	/// <summary>
	/// Only ever sets the flag. Update clears it.
	/// </summary>
	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _Transform()) isInput = true;
	}

	/// <summary>
	/// Focus moves to whichever layout sent the message. Only the focused box moves its cursor to
	/// the character under the click, but the text content is rebuilt in either case.
	/// </summary>
	void OnTextInputGetFocus(AccessLayoutScript layout, Vector2 pos)
	{
		if (layout == this)
		{
			isFocused = true;
			State = AccessStyleState.FOCUSED;
		}
		else
		{
			isFocused = false;
			State = AccessStyleState.NORMAL;
		}

		if (layout == this)
			((AccessTextInputScript)textScript).Cursor = textScript.GetCharAtPos(pos);
		textScript.CreateContent();
	}

	void OnButtonDown(AccessButtonBaseScript _button)
	{
		if (button == _button)
		{
			// Opening the list scrolls it to the current selection.
			isListShown = !isListShown;
			list.gameObject.SetActive(isListShown);

			if (isListShown)
			{
				list.ScrollToItem(list.Selection);
			}
		}
	}

	/// <summary>
	/// A user pick closes the list. OnSelSet below does the same text update but leaves the list
	/// open. In both cases the cursor goes to the end of the text.
	/// </summary>
	void OnSelChanged(AccessListScript _list)
	{
		if (list == _list)
		{
			textScript.text = list.items[list.Selection];
			((AccessTextInputScript)textScript).Cursor = textScript.text.Length;
			textScript.Recreate();
			isListShown = false;
			list.gameObject.SetActive(false);
		}
	}

	void OnSelSet(AccessListScript _list)
	{
		if (list == _list)
		{
			textScript.text = list.items[list.Selection];
			((AccessTextInputScript)textScript).Cursor = textScript.text.Length;
			textScript.Recreate();
		}
	}

	void OnTextEnter(AccessTextInputScript textInput)
	{
		if (textInput == textScript)
		{
			if (mode == Mode.EDITABLE_EDIT_ITEMS)
			{
				isListShown = true;
				list.gameObject.SetActive(true);

				list.EditItem(list.Selection, textScript.text);
				list.ScrollToItem(list.Selection);
			}
			else if (mode == Mode.EDITABLE_ADD_ITEMS)
			{
				isListShown = true;
				list.gameObject.SetActive(true);

				list.AddItem(textScript.text);
				// Selects the item just appended, which is the last one.
				list.Selection = list.items.Count - 1;
				list.ScrollToItem(list.Selection);
			}
		}
	}
	#endregion
}
