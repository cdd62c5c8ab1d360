/*
 * Sends an anchor drag message carrying dragExited to the VizioComponent on the handler's object,
 * which InitInRuntime looks up once.
 */
using ACCESS;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.Vizio.Runtime;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT/ANCHOR")]
public class ObvobexGuiActionAnchorDrag_1 : ACCESS.Action.AccessActionBase
{
	public bool dragExited;

	VizioComponent _vizioComponent;

	public override void DoAction (params object[] data)
	{
		MessageManager.SendMsg(_vizioComponent, "ANCHOR/ON DRAG", dragExited);

		// Logs realtimeSinceStartup to timestamp each drag call.
		Debug.Log("Drag "+ Time.realtimeSinceStartup);
	}

	public override void InitInRuntime (AccessEventHandler handler)
	{
		base.InitInRuntime (handler);

		_vizioComponent = handler.gameObject.GetComponent<VizioComponent>();
	}
}
