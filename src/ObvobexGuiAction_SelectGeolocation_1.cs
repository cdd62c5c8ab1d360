/*
 * Attaches or reuses a SelectGeoLocation component on the handler's object during InitInRuntime,
 * initialises it with typeCampaign, and on each DoAction forwards MessageName and typeClickEvent
 * to its click handler.
 */
using ACCESS;
using UnityEngine;
using Name = Obvobex.AGUI.Message.Name;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiAction_SelectGeolocation_1 : ACCESS.Action.AccessActionBase
{
	public Name typeClickEvent;
	
	public Name MessageName = Name.Click_GEO_Other;

	public TypeCampaign typeCampaign;

	SelectGeoLocation actionScript;
	
	public override void InitInRuntime (AccessEventHandler handler)
	{
		base.InitInRuntime (handler);

		actionScript = handler.gameObject.GetComponent<SelectGeoLocation>();
		
		if (actionScript == null)
		{
			actionScript = handler.gameObject.AddComponent<SelectGeoLocation>();
		}

		actionScript.StartInit(typeCampaign);
	}

	public override void DoAction (params object[] data)
	{
		// Skips forwarding if the component has since been destroyed.
		if (actionScript)
		{
			actionScript.OnClickLocationHandler(MessageName, typeClickEvent);
		}
	}
}
