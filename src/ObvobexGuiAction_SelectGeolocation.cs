/*
 * Delegates geolocation clicks to a SelectGeoLocation component on the handler's object.
 * InitInRuntime finds that component or adds one, then starts it with typeCampaign. DoAction
 * forwards MessageName and typeClickEvent to its click handler, and does nothing if no component
 * is present.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using UnityEngine;

[Group("ITAT")]
public class ObvobexGuiAction_SelectGeolocation : ObvobexGUIActionBase 
{
    public Name MessageName = Name.Click_GEO_Other;
    public Name typeClickEvent;
    public TypeCampaign typeCampaign;
    
    private SelectGeoLocation actionScript;
    
    public override void InitInRuntime(Obvobex.AGUI.MonoBehaviours.ObvobexGUIEventHandler handler)
    {
        base.InitInRuntime(handler);
        actionScript = handler.gameObject.GetComponent<SelectGeoLocation>();
        if (actionScript == null)
        {
            actionScript = handler.gameObject.AddComponent<SelectGeoLocation>();
        }
        actionScript.StartInit(typeCampaign);
    }

    public override void DoAction(params object[] data)
    {
        // Guards against DoAction running before InitInRuntime has set the component.
        if (actionScript)
        {
            actionScript.OnClickLocationHandler(MessageName, typeClickEvent);
        }
    }
}
