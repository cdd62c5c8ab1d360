using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;


public class ObvobexGuiActionSetSharedMaterialCompensator : Compensator
{
    ///<summary>The material to set</summary>
    public Material material;
    ///<summary>The renderers target list</summary>
    public Renderer[] renderers;
    ///<summary>Use shared Material?</summary>
    public bool useSharedMaterial;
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
        ObvobexGuiActionSetSharedMaterial item = (ObvobexGuiActionSetSharedMaterial)action;
        material = item.material;
        renderers = item.renderers;
        useSharedMaterial = item.useSharedMaterial;   
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
       ObvobexGuiActionSetSharedMaterial instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetSharedMaterial>();

       instance.material = material;
       instance.renderers = renderers;
       instance.useSharedMaterial = useSharedMaterial;
       instance.id = id;
       instance.isOpenedInEditor = isOpenedInEditor;
       instance.inAction = inAction;
       instance.fsmStates = fsmStates;
       instance.waitBeforeAction = waitBeforeAction;
       return instance;
    }
}
