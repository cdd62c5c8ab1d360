/*
 * Fires OnEvent when the renderer stops being seen. Without controllCamera, every invisibility
 * callback fires it. With a camera, the renderer bounds are tested against that camera's frustum
 * planes, which are cached unless recalculateFrustumPlanes is set, and the event fires only if the
 * bounds fall outside. OnBecameVisible only updates isVisible.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Camera")]
public class AccessOnBecameInvisible : AccessEventHandler
{
	public Camera controllCamera;
	public bool recalculateFrustumPlanes;
	
	
	[SerializeField]
	private bool isVisible = false;
	private Plane[] _planes;
	
	void OnBecameInvisible()
	{
		if(controllCamera != null)
		{
			if(recalculateFrustumPlanes || _planes == null)
				_planes = GeometryUtility.CalculateFrustumPlanes(controllCamera);
			
			isVisible = GeometryUtility.TestPlanesAABB(_planes, renderer.bounds);
			if(enabled && !isVisible)
				OnEvent();
		}
		else
		{
			isVisible = false;
			if(enabled)
				OnEvent();
		}
	}
	
	void OnBecameVisible()
	{
		if(controllCamera != null)
		{
			if(recalculateFrustumPlanes || _planes == null)
				_planes = GeometryUtility.CalculateFrustumPlanes(controllCamera);
			
			isVisible = GeometryUtility.TestPlanesAABB(_planes, renderer.bounds);
		}
		else
		{	
			isVisible = true;
		}
	}
}
