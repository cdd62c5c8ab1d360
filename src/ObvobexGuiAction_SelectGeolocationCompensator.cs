/*
 * Snapshots an ObvobexGuiAction_SelectGeolocation, meaning its message name, click type, campaign
 * type and the shared action settings, and rebuilds a new instance from them. The id is converted
 * to UIN on capture and back to string on rebuild.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;
using UnityEngine;

public class ObvobexGuiAction_SelectGeolocationCompensator : Compensator
{
    /// <summary>
    /// No default here: the value comes only from Serialize, while the action's own field defaults
    /// to Click_GEO_Other.
    /// </summary>
    public Name MessageName;
    public Name typeClickEvent;
    public TypeCampaign typeCampaign;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        var command = ((ObvobexGuiAction_SelectGeolocation)action);
        MessageName = command.MessageName;
        typeClickEvent = command.typeClickEvent;
        typeCampaign = command.typeCampaign;
        id = (UIN)command.id;
        isOpenedInEditor = command.isOpenedInEditor;
        inAction = command.inAction;
        fsmStates = command.fsmStates;
        waitBeforeAction = command.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        // The new instance gets no SelectGeoLocation component until its InitInRuntime runs with a
        // handler.
        var command = ScriptableObject.CreateInstance<ObvobexGuiAction_SelectGeolocation>();
        command.MessageName = MessageName;
        command.typeClickEvent = typeClickEvent;
        command.typeCampaign = typeCampaign;
        command.id = (string)id;
        command.isOpenedInEditor = isOpenedInEditor;
        command.inAction = inAction;
        // Shares the array reference rather than copying it.
        command.fsmStates = fsmStates;
        command.waitBeforeAction = waitBeforeAction;
        return command;
    }
}
