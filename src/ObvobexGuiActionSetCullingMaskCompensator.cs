using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;


public class ObvobexGuiActionSetCullingMaskCompensator : Compensator
{
    ///<summary>The target action camera</summary>
    public Camera actionCamera;
    ///<summary>LayerMask variable</summary>
    public int cullingMask;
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
        ObvobexGuiActionSetCullingMask item = (ObvobexGuiActionSetCullingMask)action;
        actionCamera = item.actionCamera;
        cullingMask = item.cullingMask;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
       ObvobexGuiActionSetCullingMask instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetCullingMask>();

       instance.actionCamera = actionCamera;
       instance.cullingMask = cullingMask;
       instance.id = id;
       instance.isOpenedInEditor = isOpenedInEditor;
       instance.inAction = inAction;
       instance.fsmStates = fsmStates;
       instance.waitBeforeAction = waitBeforeAction;
       return instance;
    }
}
