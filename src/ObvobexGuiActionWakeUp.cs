/*
 * Sets the rigidbody's isKinematic and useGravity flags and wakes it up.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

/// <summary>
/// Applies the chosen isKinematic and useGravity flags to a rigidbody, then wakes it.
/// </summary>
[Group("Rigidbody")]
public class ObvobexGuiActionWakeUp : ObvobexGUIActionBase
{
	public Rigidbody rigidbody;
	public bool isKinematic;
	public bool useGravity;

	public override void InitInEditor (ObvobexGUIEventHandler handler)
	{
		base.InitInEditor (handler);

		if (rigidbody==null)
		{
			// Only an unset field is filled, so a body chosen in the inspector is kept.
			rigidbody = handler.rigidbody;
		}
	}

	public override void DoAction(params object[] data)
	{
		Debug.Log("wakeup");
		// With no body, only the log line runs.
		if (rigidbody)
		{
			rigidbody.isKinematic = isKinematic;
			rigidbody.useGravity = useGravity;
			rigidbody.WakeUp();
		}
	}
}
