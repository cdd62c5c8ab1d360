/*
 * Vertical scrollbar area that sends a click message with the world point of a left mouse press,
 * parsed under a VScrollbar parent before its own children.
 */
using UnityEngine;
using ACCESS.Message;
using ACCESS.Attributes;

#pragma warning disable 618

[Group("Layout/Scrollbars/VScrollbar Area")]
public class AccessVScrollbarAreaScript : AccessStyleScript
{
	bool isInput = false;
	
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		if (_parent.type != AccessLayoutType.VScrollbar)
			HandleHierarchyError(AccessLayoutType.VScrollbar);
		type = AccessLayoutType.VScrollbarArea;
		
		base.Parse(_parent, true);
		
		ParseChildren();
	}
	
	/// <summary>
	/// With a collider, presses count only while the raycast message reports this transform as hit;
	/// without one, every press counts.
	/// </summary>
	void Start()
	{
		if (_Collider(false) != null)
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		else
			isInput = true;
	}
	
	void Update()
	{
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates))
			return;
		if (isInput)
		{
			if (AccessInputManager.GetMouseButtonDown(0))
			{
				// The mouse is projected at this object's depth.
				Vector2 pos = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(AccessInputManager.mousePosition.x, AccessInputManager.mousePosition.y, _Transform().position.z));
				Manager.MessageCall<AccessVScrollbarAreaScript, Vector2>(this, MessageName.Access_GUILayout_VScrollbarAreaClick, this, pos);
			}
			// Once a collider exists, isInput waits for the next raycast report.
			if (_Collider(false) != null)
				isInput = false;
		}
	}
	
	void OnDestroy()
	{
		if (_Collider(false) != null)
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
	}
	
	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _Transform())
			isInput = true;
		else
			isInput = false;
	}
}
