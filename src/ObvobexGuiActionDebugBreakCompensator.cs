/*
 * Lets an ObvobexGuiActionDebugBreak action be stored and rebuilt by carrying just the five common
 * fields.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionDebugBreakCompensator : Compensator
{
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// Call only with an ObvobexGuiActionDebugBreak; the cast throws for any other action.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionDebugBreak t = (ObvobexGuiActionDebugBreak)action;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// The returned instance is new on every call; the record itself is left unchanged.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionDebugBreak t = ScriptableObject.CreateInstance<ObvobexGuiActionDebugBreak>();
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
