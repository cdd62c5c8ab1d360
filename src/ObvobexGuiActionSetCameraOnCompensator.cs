using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;


public class ObvobexGuiActionSetCameraOnCompensator : Compensator
{
    ///<summary>Is going to set the camera on or off?</summary>
    public ActionOnOff set;
    ///<summary>The action camera target</summary>
    public Camera _camera;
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
        ObvobexGuiActionSetCameraOn item = (ObvobexGuiActionSetCameraOn)action;
        set = item.set;
        _camera = item.camera;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    } //End Serialize

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetCameraOn instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetCameraOn>();

        instance.set = set;
        instance.camera = _camera;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
