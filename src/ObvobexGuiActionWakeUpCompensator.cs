using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionWakeUpCompensator : Compensator
{
    ///<summary>The target rigidbody</summary>
    public Rigidbody _rigidbody;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public bool isKinematic;
    /// <summary>
    /// Obvobex GUI Serialization value.
    /// </summary>
    public bool useGravity;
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
        ObvobexGuiActionWakeUp item = (ObvobexGuiActionWakeUp)action;
        _rigidbody = item.rigidbody;
        isKinematic = item.isKinematic;
        useGravity = item.useGravity;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionWakeUp instance = ScriptableObject.CreateInstance<ObvobexGuiActionWakeUp>();
       
        instance.rigidbody = _rigidbody;
        instance.isKinematic = isKinematic;
        instance.useGravity = useGravity;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
