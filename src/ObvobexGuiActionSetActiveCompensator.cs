using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSetActiveCompensator : Compensator
{
    ///<summary>Set to set</summary>
    public ActionOnOff set;
    ///<summary>The target to Set</summary>
    public GameObject[] targetsObjects;
    ///<summary>Affect All Childrens?</summary>
    public bool recursively;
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
        ObvobexGuiActionSetActive item = (ObvobexGuiActionSetActive)action;
        set = item.set;
        targetsObjects = item.targetsObjects;
        recursively = item.recursively;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    } //End Serialize

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetActive instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetActive>();

        instance.set = set;
        instance.targetsObjects = targetsObjects;
        instance.recursively = recursively;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
