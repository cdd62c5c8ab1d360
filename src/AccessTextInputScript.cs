/*
 * Editable text that adds a cursor glyph, cursor blinking, on-screen keyboard input and scrolling
 * that keeps the cursor in view. Focus arrives through the same message text fields broadcast:
 * when IsChild accepts the focused layout, a TouchScreenKeyboard opens. Update copies changed
 * keyboard text and rebuilds content, through the parent scroll area when there is one, then
 * scrolls to the cursor. When the keyboard reports done, it sends enterMessageName.
 */
using System;
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Message;

[Group("Text/Text Input")]
public class AccessTextInputScript : AccessTextScript
{
	/// <summary>
	/// False : Single Line, True : Multiline
	/// </summary>
	public bool isMultiline;
	public MessageName enterMessageName;
	[HideInInspector] public bool isEditorUnfoldTextInput = false;
	
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		base.Parse(_parent);
		type = AccessLayoutType.TextInput;
	}

	private GameObject cursorObj;
	private char cursorChar = '|';
	private int cursor;
	/// <summary>
	/// Unity time of flicker
	/// </summary>
	private float flickerTime;
	public float flickerPeriod = 0.5f;
	/// <summary>
	/// If true, cursor will flick
	/// </summary>
	private bool doFlicker;
	private bool isCursorShown;
	private TouchScreenKeyboard keyboard;

	public int Cursor
	{
		get
		{
			return cursor;
		}
		set
		{
			cursor = value;
		}
	}
	/// <summary>
	/// Lifts the character position by half of line height plus the cursor glyph's YOffset, then
	/// scales it to world units. A line height of 20 and an offset of 4 add 12 before scaling.
	/// </summary>
	protected Vector3 GetCursorPos(int index)
	{
		int lineHeight = font.info.Common.LineHeight;
		Vector2 scaleVec = Scale * guiScript.ratioScreenToWorld;
		AccessBmFont.FontChar cursorFontChar = font.info.GetChar(cursorChar);

		Vector3 position = (Vector3)GetCharPos(index);
		position.y += (float)(lineHeight + cursorFontChar.YOffset) * 0.5f;
		position.x *= scaleVec.x;
		position.y *= scaleVec.y;
		return position;
	}
	public override void CreateContent()
	{
		base.CreateContent();

		// The cursor may sit one past the last character, but never further, after the text
		// shrinks.
		if (cursor > text.Length)
			cursor = text.Length;

		// The glyph is created only when none exists, at the cursor index, with visibility taken
		// from isCursorShown.
		if (cursorObj == null)
		{
			if (_material != null)
				cursorObj = CreateChar(cursorChar, GetCharPos(cursor), 0, null, _material);
			else
				cursorObj = CreateChar(cursorChar, GetCharPos(cursor), 0, null, null);
			cursorObj.transform.localPosition = GetCursorPos(cursor);
			cursorObj.renderer.enabled = isCursorShown;
		}
	}

	/// <summary>
	/// Setter : Shows/Hides cursor.
	/// </summary>
	public bool IsCursorShown
	{
		get
		{
			return isCursorShown;
		}
		// cursorObj must already exist, so CreateContent has to run before this setter.
		set
		{
			isCursorShown = value;
			cursorObj.renderer.enabled = value;
		}
	}

	/// <summary>
	/// If TextInput is in ScrollArea, RecreateScroll() re-creates parent ScrollArea
	/// else simply re-creates chars
	/// </summary>
	protected void RecreateScroll()
	{
		if (parent != null && parent.type == AccessLayoutType.ScrollArea)
			parent.Recreate();
		else
			CreateContent();
	}
	/// <summary>
	/// Measures in screen space how far the cursor lies outside rect. Vertical overshoot is rounded
	/// out to whole lines: with line height 20 and the cursor 25 below yMin, Floor(-1.25) gives -2,
	/// so -40.
	/// </summary>
	protected void ScrollToCursor()
	{
		Vector2 cursorScreenPos = guiScript.guiCamera.WorldToScreenPoint(cursorObj.transform.position);
		Vector2 delta = new Vector2();
		if (cursorScreenPos.x < rect.xMin)
			delta.x = cursorScreenPos.x - rect.xMin;
		if (cursorScreenPos.x > rect.xMax)
			delta.x = cursorScreenPos.x - rect.xMax;
		if (cursorScreenPos.y < rect.yMin)
			delta.y = Mathf.Floor((cursorScreenPos.y - rect.yMin) / font.info.Common.LineHeight)
				* font.info.Common.LineHeight;
		if (cursorScreenPos.y > rect.yMax)
			delta.y = Mathf.Ceil((cursorScreenPos.y - rect.yMax) / font.info.Common.LineHeight)
				* font.info.Common.LineHeight;
		delta.x *= guiScript.ratioScreenToWorld.x;
		delta.y *= guiScript.ratioScreenToWorld.y;
		// When the cursor is in view inside a scroll area, the correction instead pulls a stray
		// area edge back to the panel edge.
		if (delta == Vector2.zero
			&& parent != null && parent.type == AccessLayoutType.ScrollArea)
		{
			// Auto-positioning of parent scroll area
			AccessScrollPanelScript panel = (AccessScrollPanelScript)parent.parent;
			AccessScrollAreaScript area = (AccessScrollAreaScript)parent;
			Vector2 panelSize = new Vector2();
			panelSize.x = panel.rect.width * guiScript.ratioScreenToWorld.x;
			panelSize.y = panel.rect.height * guiScript.ratioScreenToWorld.y;
			Vector2 areaSize = new Vector2();
			areaSize.x = area.rect.width * guiScript.ratioScreenToWorld.x;
			areaSize.y = area.rect.height * guiScript.ratioScreenToWorld.y;
			Vector2 dt = new Vector2();
			float dx;
			// An area wider than the panel is compared by its right edge, a narrower one by its
			// left edge. Only a negative gap is corrected.
			if (areaSize.x > panelSize.x)
			{
				dx = (area._Transform().position.x + areaSize.x - (panel._Transform().position.x + 0.5f * panelSize.x));
				if (dx < 0)
					dt.x = dx;
			}
			else
			{
				dx = (area._Transform().position.x - (panel._Transform().position.x - 0.5f * panelSize.x));
				if (dx < 0)
					dt.x = dx;
			}
			// Vertically, only a positive gap is corrected.
			if (areaSize.y >= panelSize.y)
			{
				dx = (area._Transform().position.y - areaSize.y - (panel._Transform().position.y - 0.5f * panelSize.y));
				if (dx > 0)
					dt.y = dx;
			}
			else
			{
				dx = (area._Transform().position.y - (panel._Transform().position.y + 0.5f * panelSize.y));
				if (dx > 0)
					dt.y = dx;
			}
			delta = dt;
		}
		// Inside a scroll area the whole area moves, otherwise this element moves; both shift by
		// the opposite of the overshoot.
		if (delta != Vector2.zero)
		{
			if (parent != null && parent.type == AccessLayoutType.ScrollArea)
				_Transform().parent.Translate(-delta);
			else
				_Transform().Translate(-delta);
		}
	}

	private void Start()
	{
		Manager.MessageRegister<AccessLayoutScript, Vector2>(this,
			MessageName.Access_GUILayout_TextInputGetFocus, OnTextInputGetFocus);

		// If is in Play Mode
		if (Application.isPlaying)
		{
			// Only during play is the parent scroll area switched to isFreeTransform.
			if (parent != null && parent.type == AccessLayoutType.ScrollArea)
				parent.isFreeTransform = true;
		}
	}
	private void Update()
	{
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates)) return;
		if (!isInput)
			return;

		// The keyboard is polled each frame; a change replaces the text, rebuilds the content and
		// keeps the cursor visible.
		if (keyboard != null && text != keyboard.text)
		{
			text = keyboard.text;
			RecreateScroll();
			ScrollToCursor();
		}
		// Dropping the keyboard after done means enterMessageName is sent once per keyboard
		// session.
		if (keyboard != null && keyboard.done)
		{
			keyboard = null;
			Manager.MessageCall<AccessTextInputScript>(this, enterMessageName, this);
		}

		if (IsCursorShown)
		{
			if (doFlicker)
			{
				// flickerTime holds the last toggle, so the glyph switches visibility every
				// flickerPeriod seconds, by default every 0.5 seconds.
				if (Time.time - flickerTime >= flickerPeriod)
				{
					bool isVisible = cursorObj.renderer.enabled;
					cursorObj.renderer.enabled = !isVisible;
					flickerTime = Time.time;
				}
			}
			else
				cursorObj.renderer.enabled = true;
		}
	}
	private void OnDestroy()
	{
		Manager.MessageUnRegister<AccessLayoutScript, Vector2>(this,
			MessageName.Access_GUILayout_TextInputGetFocus, OnTextInputGetFocus);
	}

	private bool isInput;
	/// <summary>
	/// Inputs not accepted by IsChild stop taking input and drop their keyboard reference.
	/// </summary>
	private void OnTextInputGetFocus(AccessLayoutScript layout, Vector2 pos)
	{
		if (IsChild(layout))
		{
			isInput = true;
			keyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default, true, isMultiline);
		}
		else
		{
			isInput = false;
			keyboard = null;
		}
	}
}
