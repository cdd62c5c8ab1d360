/*
 * A text field that finds its TextScript child. With isScroll set, it moves the text into a scroll
 * view, instantiating scrollViewPrefab if none exists; otherwise it parents the text directly and
 * deletes any scroll view. At runtime it shows hover while input is allowed, normal otherwise, and
 * focused once a TextInputGetFocus message names it. Clicks broadcast that message, so every
 * registered field except the one named drops focus. With a collider, input is allowed only in
 * frames where a raycast message names this transform.
 */
#region Using Directives


using UnityEngine;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Resource;
using Obvobex.AGUI.Attributes;
using MessageManager = Obvobex.AGUI.Message.Manager;

#endregion

[Group("Text/Text Field")]
public class TextFieldScript : StyleScript
{
	#region Fields
	public bool isScroll = false;
	public GameObject scrollViewPrefab;

	[HideInInspector]
	public bool isEditorUnfoldTextField;
	/// <summary>
	/// Whether input is allowed this frame. It is always true without a collider and cleared every
	/// frame with one.
	/// </summary>
	private bool isInput = false;
	#endregion


	#region MonoBehaviour functions Section
	#endregion


	#region Methods Section
	#region PUBLIC
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.TextField;
		base.Parse(_parent, true);

		textScript = _transform.GetComponentInChildren<TextScript>();
		ScrollViewScript scrollView = _transform.GetComponentInChildren<ScrollViewScript>();

		if (isScroll)
		{
			if (scrollView == null)
			{
				GameObject obj = (GameObject)GameObject.Instantiate(scrollViewPrefab);
				obj.transform.parent = _transform;

				scrollView = obj.GetComponent<ScrollViewScript>();
			}

			scrollView.fill = Fill.ALL;

			ScrollPanelScript scrollPanel = scrollView.transform.GetComponentInChildren<ScrollPanelScript>();
			// The panel gets no collider and is disabled, so clicks reach the field itself.
			scrollPanel.addCollider = false;
			scrollPanel.isEnabled = false;

			ScrollAreaScript scrollArea = scrollPanel.transform.GetComponentInChildren<ScrollAreaScript>();
			scrollArea.fill = Fill.ALL;
			// The area takes its size from the text, so longer text becomes scrollable.
			scrollArea.isSizeFromContent = true;

			textScript.transform.parent = scrollArea.transform;
		}
		else
		{
			textScript.transform.parent = _transform;

			if (scrollView != null)
			{
				//remove
				DestroyImmediate(scrollView.gameObject);
				scrollView = null;
			}
		}

		// Runs after reparenting so the new hierarchy is the one that gets parsed.
		ParseChildren();

		if (scrollView != null)
		{
			//Set scroll delta relative to line height
			scrollView.deltaScrollButtons = new Vector2(textScript.Font.info.Common.LineHeight * guiScript.ratioScreenToWorld.x,
				textScript.Font.info.Common.LineHeight * guiScript.ratioScreenToWorld.y);
		}
	}


	void Start()
	{
		if (GetComponent<Collider>()) //if has collider - template information input and waits when it is really raycasted
		{
			MessageManager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else
		{
			isInput = true;
		}

		MessageManager.MessageRegister<LayoutScript, Vector2>(this, "TextInputGetFocus", OnTextInputGetFocus);
	}

	void Update()
	{
		// When FSM gating is on and no listed state is valid, the field does nothing this frame.
		if (usingFsm && !FSMCore.IsAnyStateValid(fsmStates))
			return;

		if (isInput)
		{
			//check if entered cursor position exists
			if (InputManager.GetMouseButtonDown(0))
			{
				// The mouse position is projected at the field's own depth.
				Vector2 pos = (Vector2)guiScript.guiCamera.ScreenToWorldPoint(new Vector3(InputManager.mousePosition.x, InputManager.mousePosition.y, _transform.position.z));

				MessageManager.MessageCall<LayoutScript, Vector2>(this, "TextInputGetFocus", this, pos);
			}

			if (!isFocused)
				State = style.hover;
		}
		else
		{
			if (!isFocused)
				State = style.normal;
		}

		//if has collider - template information input and waits when it is really raycasted - now turnd off every frame
		if (GetComponent<Collider>())
		{
			// Cleared each frame, so input stays on only in frames where OnRaycast sets it again.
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
		//set cursor
		if (layout == this)
			((TextInputScript)textScript).Cursor = textScript.GetCharAtPos(pos);

		// Rebuilt so the new focus state and cursor show.
		textScript.CreateContent();
	}
	#endregion
	#endregion
}
