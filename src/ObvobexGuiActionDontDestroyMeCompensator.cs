/*
 * Saves and restores the five common fields of an ObvobexGuiActionDontDestroyMe action, which are
 * all that this record declares.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionDontDestroyMeCompensator : Compensator
{
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// Casts first, then reads every field straight from the action; a wrong action type throws
    /// before any field is written.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionDontDestroyMe t = (ObvobexGuiActionDontDestroyMe)action;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// A new ScriptableObject instance is made for each call.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionDontDestroyMe t = ScriptableObject.CreateInstance<ObvobexGuiActionDontDestroyMe>();
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
