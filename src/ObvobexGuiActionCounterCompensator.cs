/*
 * Stores an ObvobexGuiActionCounter's target handler, count and order, plus the common fields, and
 * recreates the action from them. The target handler is an object reference, so the rebuilt action
 * points at the same handler component rather than at a copy.
 */
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionCounterCompensator : Compensator
{
    public ObvobexGUIEventHandler targetHandler;
    public int count;
    public int order;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionCounter t = (ObvobexGuiActionCounter)action;
        targetHandler = t.targetHandler;
        count = t.count;
        order = t.order;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// count and order are plain ints copied as they are, so a zero or negative value passes
    /// through unchanged.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionCounter t = ScriptableObject.CreateInstance<ObvobexGuiActionCounter>();
        t.targetHandler = targetHandler;
        t.count = count;
        t.order = order;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
