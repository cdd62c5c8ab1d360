/*
 * Editable text that adds a cursor glyph to TextScript and takes its edits from the on-screen
 * TouchScreenKeyboard. A TextInputGetFocus message naming a layout for which IsChild holds opens
 * the keyboard; any other layout closes it. Each frame, Update copies changed keyboard text,
 * rebuilds (through the parent scroll area when inside one) and scrolls so the cursor stays in
 * view. When the keyboard reports done, it sends enterMessageName. The cursor index is set from
 * outside through Cursor and clamped to the text length in CreateContent.
 */
#region Using Directives


using UnityEngine;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Resource;
using Obvobex.AGUI.Attributes;
using MessageManager = Obvobex.AGUI.Message.Manager;

#endregion

[Group("Text/Text Input")]
public class TextInputScript : TextScript
{
	#region Fields
	public bool isMultiline = false;
	public string enterMessageName;
	/// <summary>
	/// Seconds between cursor visibility toggles.
	/// </summary>
	public float flickerPeriod = 0.5f;
	private char cursorChar = '|';

	[HideInInspector]
	public bool isEditorUnfoldTextInput;
	 
	/// <summary>
	/// Created on the first CreateContent call.
	/// </summary>
	private GameObject cursorObj;
	private int cursor;
	private float flickerTime;
	private bool doFlicker;
	private bool isCursorShown;
	/// <summary>
	/// Null while unfocused and after the keyboard reports done.
	/// </summary>
	private TouchScreenKeyboard keyboard;
	private bool isInput = false;
	#endregion


	#region MonoBehaviour functions Section
	#endregion


	#region Methods Section
	#region PRIVATE
	#endregion


	#region PUBLIC
	public int Cursor
	{
		get { return cursor; }
		set { cursor = value; }
	}

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		base.Parse(_parent, true);

		// Set after base.Parse, so this is the value left once parsing finishes.
		type = LayoutType.TextInput;
	}

	#region protected
	protected Vector3 GetCursorPos(int index)
	{
		int lineHeight = font.info.Common.LineHeight;

		Vector2 localScale = Scale * guiScript.ratioScreenToWorld;

		BmFont.FontChar flick = font.info.GetChar(cursorChar);

		Vector3 pos = (Vector3)GetCharPos(index);
		// Raises the glyph by half of line height plus its Y offset before scaling. Line height 32
		// with YOffset 4 adds 18.
		pos.y += 0.5f * (lineHeight + flick.YOffset);
		pos.x *= localScale.x;
		pos.y *= localScale.y;

		return pos;
	}

	public override void CreateContent()
	{
		base.CreateContent();

		// Keeps the index valid after text shrinks. A cursor at 10 on 6-character text becomes 6.
		if (cursor > text.Length)
			cursor = text.Length;

		//cursor
		if (cursorObj == null)
		{
			// Uses the material copy when one exists.
			if (_material != null)
			{
				cursorObj = CreateChar(cursorChar, (Vector3)GetCharPos(cursor), 0, null, _material);
			}
			else
			{
				cursorObj = CreateChar(cursorChar, (Vector3)GetCharPos(cursor), 0, null, null);
			}

			//set cursor positon to actual
			cursorObj.transform.localPosition = GetCursorPos(cursor);

			cursorObj.renderer.enabled = isCursorShown;
		}
	}

	public bool IsCursorShown
	{
		get { return isCursorShown; }
		// cursorObj must already exist, so CreateContent has to run before this setter.
		set { isCursorShown = value; cursorObj.renderer.enabled = value; }
	}

	protected void RecreateScroll()
	{
		// Inside a scroll area the parent is rebuilt, so its content-sized area follows the text.
		if (parent != null && parent.type == LayoutType.ScrollArea)
		{
			parent.Recreate();
		}
		else
		{
			CreateContent();
		}
	}

	protected void ScrollToCursor()
	{
		//cursor screen position
		Vector2 scrCursorPos = (Vector2)guiScript.guiCamera.WorldToScreenPoint(cursorObj.transform.position);

		//temp 
		Vector2 temp = new Vector2();
		//shift X
		if (scrCursorPos.x < rect.xMin)
		{
			temp.x = scrCursorPos.x - rect.xMin;
		}

		if (scrCursorPos.x > rect.xMax)
		{
			temp.x = scrCursorPos.x - rect.xMax;
		}


		//shift Y
		if (scrCursorPos.y < rect.yMin)
		{
			temp.y = Mathf.Floor((scrCursorPos.y - rect.yMin) / font.info.Common.LineHeight) * font.info.Common.LineHeight; ;
		}

		if (scrCursorPos.y > rect.yMax)
		{
			temp.y = Mathf.Ceil((scrCursorPos.y - rect.yMax) / font.info.Common.LineHeight) * font.info.Common.LineHeight;
		}

		//to world positon
		temp.x *= guiScript.ratioScreenToWorld.x;
		temp.y *= guiScript.ratioScreenToWorld.y;

		//if scroll is too small - shift content inside it too
		if (temp == Vector2.zero)
		{
			if (parent != null && parent.type == LayoutType.ScrollArea)
			{
				ScrollPanelScript panel = (ScrollPanelScript)parent.parent;
				ScrollAreaScript area = (ScrollAreaScript)parent;

				Vector2 panelSize = new Vector2();
				panelSize.x = panel.rect.width * guiScript.ratioScreenToWorld.x;
				panelSize.y = panel.rect.height * guiScript.ratioScreenToWorld.y;

				Vector2 contentSize = new Vector2();
				contentSize.x = area.rect.width * guiScript.ratioScreenToWorld.x;
				contentSize.y = area.rect.height * guiScript.ratioScreenToWorld.y;

				Vector2 temp2 = new Vector2();
				float shift;
				if (contentSize.x > panelSize.x)
				{
					shift = area.transform.position.x + contentSize.x - (panel.transform.position.x + 0.5f * panelSize.x);
					if (shift < 0f) temp2.x = shift;
				}
				else
				{
					shift = area.transform.position.x - (panel.transform.position.x - 0.5f * panelSize.x);
					if (shift < 0f) temp2.x = shift;
				}

				if (contentSize.y >= panelSize.y)
				{
					shift = area.transform.position.y - contentSize.y - (panel.transform.position.y - 0.5f * panelSize.y);
					if (shift > 0f) temp2.y = shift;
				}
				else
				{
					shift = area.transform.position.y - (panel.transform.position.y + 0.5f * panelSize.y);
					if (shift > 0f) temp2.y = shift;
				}

				temp = temp2;
			}
		}
		


		//scroll
		if (temp != Vector2.zero)
		{
			// Inside a scroll area the area moves, not the text.
			if (parent != null && parent.type == LayoutType.ScrollArea)
			{
				_transform.parent.Translate(-temp);
			}
			else
			{
				_transform.Translate(-temp);
			}
		}
	}
	#endregion

	void Start()
	{
		MessageManager.MessageRegister<LayoutScript, Vector2>(this, "TextInputGetFocus", OnTextInputGetFocus);

		
		// Only at play time; edit-time layout is unaffected.
		if (Application.isPlaying)
			if (parent != null && parent.type == LayoutType.ScrollArea)
			{
				parent.isStandalone = true;
			}
	}

	void Update()
	{
		if (usingFsm && !FSMCore.IsAnyStateValid(fsmStates))
			return;


		if (!isEnabled)
			return;

		if (!isInput)
			return;


		if (keyboard != null && text != keyboard.text)
		{
			text = keyboard.text;

			// Rebuilt before scrolling so the cursor position reflects the new text.
			RecreateScroll();
			ScrollToCursor();
		}

		if (keyboard != null && keyboard.done)
		{
			// Dropping the keyboard stops text copying until focus is given again.
			keyboard = null;
			MessageManager.MessageCall<TextInputScript>(this, enterMessageName, this);
		}


		if (IsCursorShown)
		{
			if (doFlicker)
			{
				// Toggles visibility once per flickerPeriod; without flicker the cursor stays
				// visible.
				if (Time.time - flickerTime >= flickerPeriod)
				{
					cursorObj.renderer.enabled = !cursorObj.renderer.enabled;

					flickerTime = Time.time;
				}
			}
			else
			{
				cursorObj.renderer.enabled = true;
			}
		}
		return;
	}

	private void OnTextInputGetFocus(LayoutScript layout, Vector2 pos)
	{
		if (IsChild(layout))
		{
			isInput = true;

			//launch keyboard
			keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default, true, isMultiline);
		}
		else
		{
			isInput = false;

			keyboard = null;
		}
	}
	#endregion
	#endregion
}
