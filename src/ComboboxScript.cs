/*
 * Combines a text field, a button and a drop-down list found or created among its children. The
 * button toggles the list, picking an item copies it into the text, and in editable modes pressing
 * enter either rewrites the selected item or appends a new one. All links run through named
 * messages that Start registers, with names read from the child button, list and text input, so
 * Parse must have found those children first.
 */
using UnityEngine;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Attributes;
[Group("Layout/Combobox")]
public class ComboboxScript : StyleScript
{
	public enum Mode
	{
		NOT_EDITABLE,
		EDITABLE_EDIT_ITEMS,
		EDITABLE_ADD_ITEMS
	}

	public Mode mode = Mode.NOT_EDITABLE;

	public GameObject listPrefab;

	[HideInInspector]
	public bool isEditorUnfoldCombobox;

	private ButtonScript button;
	private ListScript list;

	private bool isListShown;

	private bool isPressed;
	private bool isInput;

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.Combobox;
		base.Parse(_parent);

		textScript = transform.GetComponentInChildren<TextInputScript>();
		button = transform.GetComponentInChildren<ButtonScript>();

		// Only direct children are searched, so a list placed deeper is not found and a new one is
		// created from listPrefab.
		foreach (Transform t in transform)
		{
			list = t.GetComponent<ListScript>();
			if (list != null)
				break;
		}

		if (list == null)
		{
			GameObject childListgameObj = (GameObject)Instantiate(listPrefab);

			childListgameObj.transform.parent = transform;
			list = childListgameObj.GetComponent<ListScript>();
		}

		if (!list.gameObject.activeInHierarchy)
		{
			list.gameObject.SetActive(true);
		}

		// The list spans the combobox width and starts one combobox height below its top.
		list.fill = Fill.X;
		list.alignVertical = AlignVertical.TOP;
		list.spacingTop = height;

		if (list.Selection >= 0 && list.items.Count > 0)
			textScript.text = list.items[list.Selection];

		ParseChildren();

		// The list is active during the parse and afterwards shown only if it was open.
		list.gameObject.SetActive(isListShown);
	}

	private void Start()
	{
		if (collider)
		{
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else
		{
			isInput = true;
		}

		if (mode != Mode.NOT_EDITABLE)
		{
			Manager.MessageRegister<LayoutScript, Vector2>(this, "TextInputGetFocus", OnTextInputGetFocus);
			Manager.MessageRegister<TextInputScript>(this, ((TextInputScript)textScript).enterMessageName, OnTextEnter);
		}

		Manager.MessageRegister<ButtonBaseScript>(this, button.buttonDownMessageName, OnButtonDown);
		Manager.MessageRegister<ListScript>(this, list.selChangedMessageName, OnSelChanged);
		Manager.MessageRegister<ListScript>(this, list.selSetMessageName, OnSelSet);
	}

	private void Update()
	{
		if (usingFsm && FSMCore.IsAnyStateValid(fsmStates) == false)
			return;

		if (mode == Mode.NOT_EDITABLE)
		{
			if (InputManager.GetMouseButtonUp(0))
			{
				isPressed = false;
			}
			if (isInput)
			{
				if (InputManager.GetMouseButtonDown(0))
				{
					isPressed = true;
				}
				if (isPressed)
				{
					State = style.active;
				}
				else
				{
					State = style.hover;
				}

				// Hands input to the button, so a click anywhere on a read-only combobox can reach
				// the button and toggle the list.
				button.isInput = true;
			}
			else
			{
				State = style.normal;
			}
		}
		else//Editable
		{
			if (isInput)
			{
				if (InputManager.GetMouseButtonDown(0))
				{
					// The screen position becomes a world point at this widget's depth and is
					// broadcast, so every text input learns which one took focus and where.
					Vector2 pos = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(InputManager.mousePosition.x, InputManager.mousePosition.y, _transform.position.z));
					Manager.MessageCall<LayoutScript, Vector2>(this, "TextInputGetFocus", this, pos);
				}

				if (!isFocused)
				{
					State = style.hover;
				}
			}
			else
			{
				if (!isFocused)
				{
					State = style.normal;
				}
			}
		}

		if (collider)
		{
			isInput = false;
		}
	}

	private void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _transform)
		{
			isInput = true;
		}
	}

	private void OnTextInputGetFocus(LayoutScript layout, Vector2 pos)
	{
		// Any other layout taking focus unfocuses this one.
		if (layout == this)
		{
			isFocused = true;
			State = style.focused;
		}
		else
		{
			isFocused = false;
			State = style.normal;
		}

		if (layout == this)
			((TextInputScript)textScript).Cursor = textScript.GetCharAtPos(pos);

		textScript.CreateContent();
	}

	private void OnButtonDown(ButtonBaseScript _button)
	{
		if (button == _button)
		{
			// Toggles on each press of its own button and scrolls to the selected item when
			// opening.
			isListShown = !isListShown;
			list.gameObject.SetActive(isListShown);
			if (isListShown)
			{
				list.ScrollToItem(list.Selection);
			}
		}
	}

	private void OnSelChanged(ListScript _list)
	{
		if (list == _list)
		{
			textScript.text = list.items[list.Selection];
			((TextInputScript)textScript).Cursor = textScript.text.Length;
			textScript.Recreate();

			// Unlike OnSelSet, a selection change also closes the list.
			isListShown = false;
			list.gameObject.SetActive(false);
		}
	}

	private void OnSelSet(ListScript _list)
	{
		if (list == _list)
		{
			textScript.text = list.items[list.Selection];
			((TextInputScript)textScript).Cursor = textScript.text.Length;
			textScript.Recreate();
		}
	}

	private void OnTextEnter(TextInputScript textInput)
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
				// The new item is last, so its index is Count - 1; for example, with 3 items
				// before adding, the new index is 3.
				list.Selection = list.items.Count - 1;
				list.ScrollToItem(list.Selection);
			}
		}
	}
}
