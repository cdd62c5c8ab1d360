/*
 * Two mouse components act only while at least one of their configured FSM states is active.
 * ObvobexGuiOnClickSpecial forwards a mouse press on its collider to onClickHandler with a true
 * argument. ObvobexGui_OnAnchorDrag casts the GUI camera's mouse ray against its box collider each
 * frame while the left button is held. It reports drag start and end to its VizioComponent as
 * ANCHOR/ON DRAG.
 */
using ACCESSUI.Camera;
using ACCESS.Attributes;
using ACCESS.FSM;
using Obvobex.Vizio.Runtime;
using UnityEngine;
using FsmState = Obvobex.Vizio.Runtime.FsmState;

[Group ("TORREDOR/Mouse")]
public class ObvobexGuiOnClickSpecial : AccessEventHandler
{
	public AccessOnClick onClickHandler;


	void OnMouseDown ()
	{
		if (!FSMCore.IsAnyStateActive (fsmStates)) 
			return;		

		onClickHandler.OnEvent (new object[] { true });
	}

}


[Group ("TORREDOR/ANCHOR")]
public class ObvobexGui_OnAnchorDrag : AccessEventHandler
{
	public bool onDrag;
	private VizioComponent _vizioComponent;
	private BoxCollider _boxCollider;


	internal override void AOnEnable ()
	{
		_boxCollider = GetComponent<BoxCollider> ();
		_vizioComponent = GetComponent<VizioComponent> ();
	}

	void Update ()
	{
		if (!FSMCore.IsAnyStateActive (fsmStates)) 
			return;				


		// The release is handled before the hold test, so a drag ending this frame sends true
		// exactly once.
		if (onDrag && Input.GetMouseButtonUp (0))
		{
			onDrag = false;
			MessageManager.SendMsg (_vizioComponent, "ANCHOR/ON DRAG", new object[] { !onDrag });

		}

		if (!Input.GetMouseButton (0))
			return;

		RaycastHit hit;
		// Sends false on every held frame the ray hits within 100 units, not only the first.
		if (_boxCollider.Raycast (AccessGuiCamera.MainGUICamera.ScreenPointToRay (Input.mousePosition), out hit, 100f))
		{
			onDrag = true;
			MessageManager.SendMsg (_vizioComponent, "ANCHOR/ON DRAG", new object[] { !onDrag });
		}
	}
}
