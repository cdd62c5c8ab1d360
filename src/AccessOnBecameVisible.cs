/*
 * Fires OnEvent when the renderer becomes seen. Without controllCamera, every visibility callback
 * fires it. With a camera, the bounds must also lie inside that camera's frustum planes, which are
 * cached unless recalculateFrustumPlanes is set. OnBecameInvisible only updates isVisible.
 */
using UnityEngine;

using ACCESS.Attributes;

[Group("Camera")]
public class AccessOnBecameVisible : AccessEventHandler
{
	public Camera controllCamera;
	public bool recalculateFrustumPlanes;

	
	[SerializeField]
	private bool isVisible = false;
	private Plane[] _planes;
	
	void OnBecameVisible()
	{
		if(controllCamera != null)
		{
			if(recalculateFrustumPlanes || _planes == null)
				_planes = GeometryUtility.CalculateFrustumPlanes(controllCamera);
			
			isVisible = GeometryUtility.TestPlanesAABB(_planes, renderer.bounds);
			if(enabled && isVisible)
				OnEvent();
		}
		else
		{
			if(enabled)
				OnEvent();
		}
	}
	
	void OnBecameInvisible()
	{
		if(controllCamera != null)
		{
			if(recalculateFrustumPlanes || _planes == null)
				_planes = GeometryUtility.CalculateFrustumPlanes(controllCamera);
			
			isVisible = GeometryUtility.TestPlanesAABB(_planes, renderer.bounds);
		}
		else
		{	
			isVisible = false;
		}
	}
}
