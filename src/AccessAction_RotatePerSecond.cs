/*
 * Rotates _transform by angles times frame delta and AccessEventHandler.TimeScale, so if called
 * every frame it turns angles degrees per second; an unset transform defaults to the handler's.
 */
using ACCESS;
using UnityEngine;
using ACCESS.Attributes;

[ACCESS.Attributes.Group("Transform")]
public class AccessAction_RotatePerSecond : ACCESS.Action.AccessActionBase
{
	public Transform _transform;
	public Vector3 angles;
	public Space relativeTo;

	public override void InitInEditor (AccessEventHandler handler)
	{
		base.InitInEditor (handler);
		if (_transform == null)
		{
			_transform = handler.transform;
		}
	}

	public override void InitInRuntime(AccessEventHandler handler)
	{
		base.InitInRuntime(handler);

		if (_transform == null)
		{
			_transform = handler.transform;
		}
	}

	public override void DoAction(params object[] data)
	{
		if (_transform)
		{
			// E.g. angles (0,90,0), deltaTime 0.02 and TimeScale 1 give 1.8 degrees this call.
			_transform.Rotate(angles * Time.deltaTime * AccessEventHandler.TimeScale, relativeTo);
		}
	}
}
