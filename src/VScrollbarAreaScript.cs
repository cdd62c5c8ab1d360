/*
 * Click area of a vertical scrollbar that must sit under a VScrollbar; on a press of mouse button
 * 0 it sends VScrollbarAreaClick with itself and the cursor's world position. Without a collider
 * it takes input every frame. With a collider, a raycast hit on this transform enables input, and
 * it is cleared after one checked frame.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;

[Group("Layout/Scrollbars/VScrollbar Area")]
public class VScrollbarAreaScript : StyleScript
{
	bool isInput = false;
	
	public override void Parse( LayoutScript _parent, bool doParent = true)
	{
		// Check parent
		if( _parent.type != LayoutType.VScrollbar){
			HandleHierarchyError( LayoutType.VScrollbar);
		}
		
		type = LayoutType.VScrollbarArea;
		base.Parse( _parent, true);
		
		ParseChildren();
	}
	
	private void Start()
	{
		if(collider){
			Manager.MessageRegister<RaycastHit, Transform>( this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}else{
			isInput = true;
		}
	}
	
	private void Update()
	{
		// With FSM states in use, the frame is skipped unless one of them is valid.
		if( usingFsm)
			if( !FSMCore.IsAnyStateValid( fsmStates))
				return;
		
		if( isInput){
			if( InputManager.GetMouseButtonDown(0)){
				Vector2 cursorPos = guiScript.guiCamera.ScreenToWorldPoint( new Vector3( InputManager.mousePosition.x, InputManager.mousePosition.y, _transform.position.z));
				Manager.MessageCall<VScrollbarAreaScript, Vector2>( this, "VScrollbarAreaClick", this, cursorPos);
			}
			if( collider){
				isInput = false;
			}
		}
	}
	
	void OnRaycast( RaycastHit hit, Transform hitedTransform)
	{
		if( hitedTransform == _transform){
			isInput = true;
		}else{
			isInput = false;
		}
	}
}
