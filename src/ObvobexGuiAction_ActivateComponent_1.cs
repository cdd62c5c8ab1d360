/*
 * Enables or disables the referenced MonoBehaviour according to setEnable each time the action
 * runs.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiAction_ActivateComponent_1 : ACCESS.Action.AccessActionBase
{
	public MonoBehaviour component;
	
	public bool setEnable;

	public override void DoAction (params object[] data)
	{
		component.enabled = setEnable;
	}
}
