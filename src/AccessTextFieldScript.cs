/*
 * Builds a text field around a child text script and tracks input hover and focus. Parse either
 * moves the text into a scroll view's scroll area, creating the view from the prefab if none
 * exists, or puts it back under this object and destroys any scroll view. At runtime a click on a
 * field under input broadcasts a focus message with the world click position. Every registered
 * field then marks itself FOCUSED or NORMAL, and the matching field places its text cursor at the
 * clicked character.
 */
using UnityEngine;
using ACCESS;
using ACCESS.Attributes;
using ACCESS.Message;

[Group("Text/Text Field")]
public class AccessTextFieldScript : AccessStyleScript
{
	public bool isScroll;
	public GameObject scrollViewPrefab;
	[HideInInspector] public bool isEditorUnfoldTextField = false;
	
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.TextField;

		base.Parse(_parent);
		textScript = _Transform().GetComponentInChildren<AccessTextScript>();

		AccessScrollViewScript scrollViewScript = _Transform().GetComponentInChildren<AccessScrollViewScript>();
		if (isScroll)
		{
			if (scrollViewScript == null)
			{
				GameObject scrollViewObj = (GameObject)Instantiate(scrollViewPrefab);
				scrollViewObj.transform.parent = _Transform();
				scrollViewScript = scrollViewObj.GetComponent<AccessScrollViewScript>();
			}
			// The scroll view and its area fill this field, and the area is sized from its
			// content, the text. The panel gets no collider and is disabled.
			scrollViewScript.fill = Fill.ALL;
			AccessScrollPanelScript scrollPanelScript = scrollViewScript._Transform().GetComponentInChildren<AccessScrollPanelScript>();
			scrollPanelScript.addCollider = false;
			scrollPanelScript.enabled = false;
			AccessScrollAreaScript scrollAreaScript = scrollPanelScript._Transform().GetComponentInChildren<AccessScrollAreaScript>();
			scrollAreaScript.fill = Fill.ALL;
			scrollAreaScript.isSizeFromContent = true;
			textScript._Transform().parent = scrollAreaScript._Transform();
		}
		else
		{
			textScript._Transform().parent = _Transform();
			if (scrollViewScript != null)
			{
				DestroyImmediate(scrollViewScript.gameObject);
				scrollViewScript = null;
			}
		}
		ParseChildren();
		// Scroll buttons step by one font line height, converted to world units on each axis.
		if (scrollViewScript != null && textScript.Font != null)
			scrollViewScript.deltaScrollButtons = new Vector2(textScript.Font.info.Common.LineHeight * guiScript.ratioScreenToWorld.x,
																textScript.Font.info.Common.LineHeight * guiScript.ratioScreenToWorld.y);
	}
	/// <summary>
	/// With a collider, input depends on raycast hits. Without one, isInput is set here and never
	/// cleared, because Update clears it only when a collider exists.
	/// </summary>
	private void Start()
	{
		if (_Collider(false))
			Manager.MessageRegister<RaycastHit, Transform>(this,
				"AGUI_OnSomethingRaycasted", OnRaycast);
		else
			isInput = true;
		Manager.MessageRegister<AccessLayoutScript, Vector2>(this,
			MessageName.Access_GUILayout_TextInputGetFocus, OnTextInputGetFocus);
	}
	private bool isInput;
	private void Update()
	{
		// Nothing runs while FSM gating is on and none of the listed states is active.
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates)) return;
		if (isInput)
		{
			if (AccessInputManager.GetMouseButtonDown(0))
			{
				Vector2 pos = guiScript.guiCamera.ScreenToWorldPoint(
					new Vector3(AccessInputManager.mousePosition.x, AccessInputManager.mousePosition.y,
								_Transform().position.z));
				Manager.MessageCall<AccessLayoutScript, Vector2>(this,
					MessageName.Access_GUILayout_TextInputGetFocus, this, pos);
			}
			if (!isFocused)
				State = AccessStyleState.HOVER;
		}
		else
		{
			if (!isFocused)
				State = AccessStyleState.NORMAL;
		}

		// isInput is cleared every frame, so with a collider it stays true only when OnRaycast hit
		// this transform again.
		if (_Collider(false))
			isInput = false;
	}
	private void OnDestroy()
	{
		if (_Collider(false))
			Manager.MessageUnRegister<RaycastHit, Transform>(this,
				"AGUI_OnSomethingRaycasted", OnRaycast);
		Manager.MessageUnRegister<AccessLayoutScript, Vector2>(this,
			MessageName.Access_GUILayout_TextInputGetFocus, OnTextInputGetFocus);
	}

	private void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _Transform())
			isInput = true;
	}

	/// <summary>
	/// Every registered field receives this message, so exactly the clicked one is focused and all
	/// others drop back to NORMAL.
	/// </summary>
	private void OnTextInputGetFocus(AccessLayoutScript layout, Vector2 pos)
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

		// The text child is cast to AccessTextInputScript to move its cursor to the character
		// under the click. The content is then rebuilt for every field.
		if (layout == this)
			((AccessTextInputScript)textScript).Cursor = textScript.GetCharAtPos(pos);
		textScript.CreateContent();
	}
}
