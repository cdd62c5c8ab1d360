/*
 * Snapshots an ObvobexGuiAction_RevertControl into serializable fields and rebuilds an equivalent
 * action. Unlike most compensators here, the id stays a string in both directions. The renderer
 * references and the fsmStates array are copied as references, so the rebuilt action points at the
 * same objects.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using UnityEngine;

public class ObvobexGuiAction_RevertControlCompensator : Compensator
{
    public Renderer rendererOn;
    public Renderer rendererOff;
    public string id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        var command = ((ObvobexGuiAction_RevertControl)action);
        rendererOn = command.rendererOn;
        rendererOff = command.rendererOff;
        id = command.id;
        isOpenedInEditor = command.isOpenedInEditor;
        inAction = command.inAction;
        fsmStates = command.fsmStates;
        waitBeforeAction = command.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        // The action's private saved state is not copied; its InitInRuntime reloads that state
        // from PlayerPrefs.
        var command = ScriptableObject.CreateInstance<ObvobexGuiAction_RevertControl>();
        command.rendererOn = rendererOn;
        command.rendererOff = rendererOff;
        command.id = id;
        command.isOpenedInEditor = isOpenedInEditor;
        command.inAction = inAction;
        command.fsmStates = fsmStates;
        command.waitBeforeAction = waitBeforeAction;
        return command;
    }
}
