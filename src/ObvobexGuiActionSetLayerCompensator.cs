using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSetLayerCompensator : Compensator
{
    ///<summary>The target to Set</summary>
    public GameObject target;
    ///<summary>The target layer</summary>
    public int Layer;
    ///<summary>Affect childrens targets</summary>
    public bool withChildrens;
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
        ObvobexGuiActionSetLayer item = (ObvobexGuiActionSetLayer)action;
        target = item.target;
        Layer = item.Layer;
        withChildrens = item.withChildrens;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetLayer instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetLayer>();

        instance.target = target;
        instance.Layer = Layer;
        instance.withChildrens = withChildrens;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
