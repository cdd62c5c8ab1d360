/*
 * The camera of the ACCESS GUI. Each frame it casts the mouse, or the first touch, through that
 * camera and tells the ACCESS bus what it hit (AGUI_OnSomethingRaycasted with the hit and the hit
 * transform) or that it hit nothing (AGUI_OnNothingRaycasted), and on release that any drag stops
 * (OnDragStop). It must update before the widgets.
 */
using ACCESS.Message;
using UnityEngine;

public class AccessGuiCamera : MonoBehaviour
{
	private const string OnRaycasted = "AGUI_OnSomethingRaycasted";

	private const string OnNothingRaycasted = "AGUI_OnNothingRaycasted";

	private const string OnDragStop = "OnDragStop";

	public static Camera MainGUICamera;

	void OnEnable()
	{
		MainGUICamera = camera;
	}

	void OnDisable()
	{
		if (MainGUICamera == camera)
			MainGUICamera = null;
	}

	void Update()
	{
		if (MainGUICamera == null)
			return;

		Vector3 point = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
		RaycastHit hit;
		if (Physics.Raycast(MainGUICamera.ScreenPointToRay(point), out hit, float.PositiveInfinity, MainGUICamera.cullingMask))
			Manager.MessageCall(this, OnRaycasted, hit, hit.collider.transform);
		else
			Manager.MessageCall(this, OnNothingRaycasted);
		if (Input.GetMouseButtonUp(0))
			Manager.MessageCall(this, OnDragStop);
	}
}
