/*
 * Sets the kinematic and gravity flags on a rigidbody, then wakes it; in the editor an unset
 * target is filled from handler._Rigidbody(true).
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Rigidbody")]
public class AccessActionWakeUp : ACCESS.Action.AccessActionBase
{
	public Rigidbody targetRigidbody;
	public bool isKinematic;
	public bool useGravity;
	
	public override void InitInEditor (AccessEventHandler handler)
	{
		base.InitInEditor (handler);
			
		if (targetRigidbody==null)
		{
			targetRigidbody = handler._Rigidbody(true);
		}
	}
	
	public override void DoAction(params object[] data)
	{
		Debug.Log("wakeup");
		// Implicit bool conversion also skips a destroyed Rigidbody.
		if (targetRigidbody)
		{
			targetRigidbody.isKinematic = isKinematic;
			targetRigidbody.useGravity = useGravity;
			targetRigidbody.WakeUp();
		}
	}
}
