/*
 * Pushes body with force using forceMode; in the editor an unset body defaults to the handler's
 * own Rigidbody.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Rigidbody")]
public class AccessAction_AddForce : ACCESS.Action.AccessActionBase
{
	public Rigidbody body;
	public Vector3 force;
	public bool localForce;
	public ForceMode forceMode;

	public override void InitInEditor (AccessEventHandler handler)
	{
		base.InitInEditor (handler);

		if (body == null)
		{
			body = handler.GetComponent<Rigidbody>();
		}
	}

	public override void DoAction(params object[] data)
	{
		if (body == null)
		{
			return;
		}

		Vector3 fvcForce = force;

		if (localForce)
		{
			// Rotates force from the body's local axes into world space, e.g. (0,0,5) pushes along
			// its forward axis.
			fvcForce = body.transform.TransformDirection(force);
		}

		body.AddForce(fvcForce, forceMode);
	}
}
