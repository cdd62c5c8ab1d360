/*
 * Records every setting of an ObvobexGuiActionInstantiate action and recreates the action from
 * them. The settings cover a source object or an array of random sources, a parent transform,
 * local position, rotation and scale, and two destroy flags with a delay, plus the common fields.
 * Serialize and Deserialize copy the same fourteen fields in the same order.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionInstantiateCompensator : Compensator
{
    public GameObject source;
    public GameObject[] randomSource;
    public Transform parentTo;
    public Vector3 localPosition;
    /// <summary>
    /// Held as a Vector3, so it is stored as three numbers rather than as a Quaternion.
    /// </summary>
    public Vector3 localRotation;
    public Vector3 localScale;
    public bool destroyByTimer;
    public bool destroyByNextEvent;
    public float destroyAfter;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// Vectors are value types and get copied; source, parentTo and randomSource keep pointing at
    /// the same objects and array.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionInstantiate t = (ObvobexGuiActionInstantiate)action;
        source = t.source;
        randomSource = t.randomSource;
        parentTo = t.parentTo;
        localPosition = t.localPosition;
        localRotation = t.localRotation;
        localScale = t.localScale;
        destroyByTimer = t.destroyByTimer;
        destroyByNextEvent = t.destroyByNextEvent;
        destroyAfter = t.destroyAfter;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionInstantiate t = ScriptableObject.CreateInstance<ObvobexGuiActionInstantiate>();
        t.source = source;
        t.randomSource = randomSource;
        t.parentTo = parentTo;
        t.localPosition = localPosition;
        t.localRotation = localRotation;
        t.localScale = localScale;
        t.destroyByTimer = destroyByTimer;
        t.destroyByNextEvent = destroyByNextEvent;
        t.destroyAfter = destroyAfter;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
