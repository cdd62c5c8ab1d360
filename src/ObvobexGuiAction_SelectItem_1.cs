/*
 * Looks up SelectItemNm on the handler's object on every run and calls UseItem when one is
 * present.
 */
using ACCESS;
using Obvobex.AGUI.Attributes;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiAction_SelectItem_1 : ACCESS.Action.AccessActionBase
{
	public override void DoAction (params object[] data)
	{
		var actionScript = handler.gameObject.GetComponent<Pirates.Tool.SelectItemNm>();
	
		if (actionScript)
		{
			actionScript.UseItem();
		}
	}
}
