using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiAction_AddForceCompensator : Compensator
{
    ///<summary>The target rigidbody to affect</summary>
    public Rigidbody body;
    ///<summary>The force value</summary>
    public Vector3 force;
    ///<summary>LocalForce reference this value to the own object</summary>
    public bool localForce;
    ///<summary>The forceMode enum value</summary>
    public ForceMode forceMode;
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
        ObvobexGuiAction_AddForce item = (ObvobexGuiAction_AddForce)action;
        body = item.body;
        force = item.force;
        localForce = item.localForce;
        forceMode = item.forceMode;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiAction_AddForce instance = ScriptableObject.CreateInstance<ObvobexGuiAction_AddForce>();

        instance.body = body;
        instance.force = force;
        instance.localForce = localForce;
        instance.forceMode = forceMode;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
