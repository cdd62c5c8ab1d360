/*
 * Condition on Application.isWebPlayer: with breakActionsChain false the chain continues only in
 * the web player, with it true only outside it.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Conditions/Application")]
public class AccessActionIsWebPlayer : ACCESS.Action.AccessActionBase
{
	public bool breakActionsChain;

	public override void DoAction(params object[] data)
	{
		if (Application.isWebPlayer)
		{
			if (breakActionsChain)
			{
				handler.BreakActionsChain(this);
			}
			return;
		}

		if (!breakActionsChain)
		{
			handler.BreakActionsChain(this);
		}
	}
}
