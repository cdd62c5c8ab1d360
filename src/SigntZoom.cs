/*
 * Zooms the main camera by changing its field of view with the scroll wheel, scaled by
 * sensitivity.
 */
using UnityEngine;

public class SigntZoom : MonoBehaviour {
	
	private float curZoom;
	
	public float maxCamZoom = 10.0f;
	public float minCamZoom = 90.0f;
	
	public float sensitivity = 10f;
	
	void Start () 
	{
		CurZoom = Camera.mainCamera.fieldOfView;
	}
	
	void Update () 
	{
		CurZoom = CurZoom + Input.GetAxis("Mouse ScrollWheel") * sensitivity;
	}
	
	private float CurZoom
	{
		get { return curZoom; }	
		set {
				if (value == curZoom)
					return;
				
				// The value is clamped to the range maxCamZoom–minCamZoom in degrees. Example: 60
				// plus a scroll of 0.1 × 10 gives 61, and 95 becomes 90.
				if (value <= maxCamZoom)
					curZoom = maxCamZoom;
				else if (value >= minCamZoom)
					curZoom = minCamZoom;
				else
					curZoom = value;
				
				Camera.mainCamera.fieldOfView = curZoom;
			}
	}
}
