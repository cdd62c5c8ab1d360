using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Serialization;



public class ObvobexGuiActionSet_GUI_TimeScaleCompensator : Compensator
{
    ///<summary>The value to affect</summary>
    public float timeScale;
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
        ObvobexGuiActionSet_GUI_TimeScale item = (ObvobexGuiActionSet_GUI_TimeScale)action;
        timeScale = item.timeScale;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }//End Serialize

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSet_GUI_TimeScale instance = UnityEngine.ScriptableObject.CreateInstance<ObvobexGuiActionSet_GUI_TimeScale>();

        instance.timeScale = timeScale;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
