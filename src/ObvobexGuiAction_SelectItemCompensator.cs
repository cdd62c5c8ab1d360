/*
 * Round-trips an ObvobexGuiAction_SelectItem, which has no fields of its own, by storing only the
 * shared action settings: the id as UIN, the editor and action flags, the FSM states and the wait
 * delay. Deserialize creates a new instance and copies them back.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;
using UnityEngine;

public class ObvobexGuiAction_SelectItemCompensator : Compensator
{
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        // The explicit cast throws InvalidCastException for any other action type.
        var command = ((ObvobexGuiAction_SelectItem)action);
        id = (UIN)command.id;
        isOpenedInEditor = command.isOpenedInEditor;
        inAction = command.inAction;
        fsmStates = command.fsmStates;
        waitBeforeAction = command.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        var command = ScriptableObject.CreateInstance<ObvobexGuiAction_SelectItem>();
        command.id = (string)id;
        command.isOpenedInEditor = isOpenedInEditor;
        command.inAction = inAction;
        command.fsmStates = fsmStates;
        command.waitBeforeAction = waitBeforeAction;
        return command;
    }
}
