/*
 * Adds force to body with forceMode; with localForce the force is given in the body's own axes
 * and turned by its rotation.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

[Group("Rigidbody")]
public class ObvobexGuiAction_AddForce : ObvobexGUIActionBase
{
	public Rigidbody body;
	public Vector3 force;
	public bool localForce;
	public ForceMode forceMode;

	public override void InitInEditor (ObvobexGUIEventHandler handler)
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
			fvcForce = body.transform.TransformDirection(force);
		}

		body.AddForce(fvcForce, forceMode);
	}
}
