/*
 * Stores an ObvobexGuiAction_ScreenLoader's chosen screen and the shared action settings in
 * serializable fields and rebuilds a new action from them. The string id round-trips through UIN,
 * and the fsmStates array is passed by reference, not copied.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;
using UnityEngine;

public class ObvobexGuiAction_ScreenLoaderCompensator : Compensator
{
    /// <summary>
    /// Uses the action's nested Screens enum, so a stored 0 matches none of its members.
    /// </summary>
    public ObvobexGuiAction_ScreenLoader.Screens loadScreen;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        // The explicit cast throws InvalidCastException for any other action type.
        var command = ((ObvobexGuiAction_ScreenLoader)action);
        loadScreen = command.loadScreen;
        id = (UIN)command.id;
        isOpenedInEditor = command.isOpenedInEditor;
        inAction = command.inAction;
        fsmStates = command.fsmStates;
        waitBeforeAction = command.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        var command = ScriptableObject.CreateInstance<ObvobexGuiAction_ScreenLoader>();
        command.loadScreen = loadScreen;
        command.id = (string)id;
        command.isOpenedInEditor = isOpenedInEditor;
        command.inAction = inAction;
        command.fsmStates = fsmStates;
        command.waitBeforeAction = waitBeforeAction;
        return command;
    }
}
