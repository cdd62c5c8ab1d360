/*
 * Saves an ObvobexGuiActionFSMStateRevolver's states array and the common fields, and builds a new
 * action from them.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionFSMStateRevolverCompensator : Compensator
{
    /// <summary>
    /// Separate from fsmStates below; Serialize and Deserialize keep the two arrays apart and never
    /// mix them.
    /// </summary>
    public FSMStates[] states;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionFSMStateRevolver t = (ObvobexGuiActionFSMStateRevolver)action;
        states = t.states;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// Both arrays are handed over by reference, so the rebuilt action shares them with this
    /// record.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionFSMStateRevolver t = ScriptableObject.CreateInstance<ObvobexGuiActionFSMStateRevolver>();
        t.states = states;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
