/*
 * Stores the settings of an ObvobexGuiActionActivateMonobeh action as plain fields and rebuilds a
 * new action from them. Serialize copies the action field by field, and Deserialize creates a
 * fresh instance and copies the same fields back.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionActivateMonobehCompensator : Compensator
{
    public ActionOnOff @set;
    public MonoBehaviour target;
    public MonoBehaviour[] moreObjects;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// Throws InvalidCastException for any other action type; arrays are assigned by reference, so
    /// the record and the action share them.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionActivateMonobeh t = (ObvobexGuiActionActivateMonobeh)action;
        @set = t.set;
        target = t.target;
        moreObjects = t.moreObjects;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionActivateMonobeh t = ScriptableObject.CreateInstance<ObvobexGuiActionActivateMonobeh>();
        t.set = @set;
        t.target = target;
        t.moreObjects = moreObjects;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
