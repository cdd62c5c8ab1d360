/*
 * Copies the common fields of an ObvobexGuiActionClear_Camera action into this record and builds a
 * fresh action from them on request.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionClear_CameraCompensator : Compensator
{
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// Only the five fields declared here pass through the record.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionClear_Camera t = (ObvobexGuiActionClear_Camera)action;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// fsmStates is handed over as the same array, so changing it on the rebuilt action also
    /// changes this record.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionClear_Camera t = ScriptableObject.CreateInstance<ObvobexGuiActionClear_Camera>();
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
