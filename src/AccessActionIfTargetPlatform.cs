/*
 * Gate action: returns quietly when Application.platform is listed in targetPlatforms, otherwise
 * asks the handler to break the action chain, as it also does for an empty list.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Conditions/Application")]
public class AccessActionIfTargetPlatform : ACCESS.Action.AccessActionBase
{
	public RuntimePlatform[] targetPlatforms;
	
	private RuntimePlatform currentPlatform;


	public override void DoAction(params object[] data)
	{
		currentPlatform = Application.platform;

		int count = targetPlatforms.Length;

		for (int i = 0; i < count; i++)
		{
			if (targetPlatforms[i] == currentPlatform)
			{
				return;
			}
		}

		handler.BreakActionsChain(this);
	}
}
