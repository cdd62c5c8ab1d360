/*
 * Finds a SelectLevel component on the handler's object each run and calls its
 * OnSelectLevelHandler if present.
 */
using ACCESS;
using Obvobex.AGUI.Attributes;
using ACCESS.Message;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiAction_SelectLevel_1 : ACCESS.Action.AccessActionBase
{
	public override void DoAction (params object[] data)
	{
		SelectLevel actionScript = handler.gameObject.GetComponent<SelectLevel>();
	
		if (actionScript)
		{
			actionScript.OnSelectLevelHandler();
		}
	}
}
