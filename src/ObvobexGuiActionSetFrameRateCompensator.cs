using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;


public class ObvobexGuiActionSetFrameRateCompensator : Compensator 
{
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
        ObvobexGuiActionSetFrameRate item = (ObvobexGuiActionSetFrameRate)action;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    } //End Serialize

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetFrameRate instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetFrameRate>();

        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
