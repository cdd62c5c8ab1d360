/*
 * Stores the url string of an ObvobexGuiActionOpenUrl action with the common fields and builds a
 * fresh action from them.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionOpenUrlCompensator : Compensator
{
    /// <summary>
    /// Kept as given; no check or change is applied on the way in or out.
    /// </summary>
    public string url;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionOpenUrl t = (ObvobexGuiActionOpenUrl)action;
        url = t.url;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// Returns a new instance on every call and leaves this record as it was.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionOpenUrl t = ScriptableObject.CreateInstance<ObvobexGuiActionOpenUrl>();
        t.url = url;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }

}
