using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;


public class ObvobexGuiActionSetFSMStateCompensator : Compensator
{
    ///<summary>The target FSM state</summary>
    public FSMStates state;
    ///<summary>Change state at the end of the frame?</summary>
    public bool waitForEndOfFrame;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public UIN id;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public bool isOpenedInEditor;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public bool inAction;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public FSMStates[] fsmStates;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public float waitBeforeAction;

    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionSetFSMState item = (ObvobexGuiActionSetFSMState)action;
        state = item.state;
        waitForEndOfFrame = item.waitForEndOfFrame;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetFSMState instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetFSMState>();

        instance.state = state;
        instance.waitForEndOfFrame = waitForEndOfFrame;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
