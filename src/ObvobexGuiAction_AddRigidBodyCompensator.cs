using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiAction_AddRigidBodyCompensator : Compensator
{
    ///<summary>Rigidbody component Mass field</summary>
    public float mass;
    ///<summary>Rigidbody component Drag field</summary>
    public float drag;
    ///<summary>Rigidbody component AngularDrag field</summary>
    public float angularDrag;
    ///<summary>Rigidbody component UseGravity field</summary>
    public bool useGravity;
    ///<summary>Rigidbody component IsKinematic field</summary>
    public bool isKinematic;
    ///<summary>Rigidbody component Interpolate field</summary>
    public RigidbodyInterpolation interpolate;
    ///<summary>Rigidbody component CollisionDetection field</summary>
    public CollisionDetectionMode collisionDetection;
    ///<summary>Rigidbody component Constraints field</summary>
    public RigidbodyConstraints constraints;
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
        ObvobexGuiAction_AddRigidBody item = (ObvobexGuiAction_AddRigidBody)action;
        mass = item.mass;
        drag = item.drag;
        angularDrag = item.angularDrag;
        useGravity = item.useGravity;
        isKinematic = item.isKinematic;
        interpolate = item.interpolate;
        collisionDetection = item.collisionDetection;
        constraints = item.constraints;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    } //End Serialize

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiAction_AddRigidBody instance = ScriptableObject.CreateInstance<ObvobexGuiAction_AddRigidBody>();

        instance.mass = mass;
        instance.drag = drag;
        instance.angularDrag = angularDrag;
        instance.useGravity = useGravity;
        instance.isKinematic = isKinematic;
        instance.interpolate = interpolate;
        instance.collisionDetection = collisionDetection;
        instance.constraints = constraints;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
