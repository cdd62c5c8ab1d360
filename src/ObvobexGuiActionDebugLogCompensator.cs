/*
 * Holds the log text and common fields of an ObvobexGuiActionDebugLog so the action can be saved
 * and rebuilt.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionDebugLogCompensator : Compensator
{
    public string logText;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// logText is copied as a string reference; strings are immutable, so an empty or null value
    /// comes back exactly as stored.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionDebugLog t = (ObvobexGuiActionDebugLog)action;
        logText = t.logText;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// Creates a new action each time rather than reusing one.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionDebugLog t = ScriptableObject.CreateInstance<ObvobexGuiActionDebugLog>();
        t.logText = logText;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
