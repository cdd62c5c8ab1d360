/*
 * Stores the renderer and collider settings of an ObvobexGuiActionSetActivationState action, each
 * as an ActionOnOff value with a flag for children, plus the common fields. Serialize reads them
 * from the action, and Deserialize writes them into a new instance.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSetActivationStateCompensator : Compensator
{
    public ActionOnOff setRenderer;
    public bool childrensRenderers;
    public ActionOnOff SetCollider;
    public bool childrensColliders;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// All nine fields are copied one by one, but the cast throws first if given a different action
    /// type.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionSetActivationState t = (ObvobexGuiActionSetActivationState)action;
        setRenderer = t.setRenderer;
        childrensRenderers = t.childrensRenderers;
        SetCollider = t.SetCollider;
        childrensColliders = t.childrensColliders;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    /// <summary>
    /// The two bool flags and the two ActionOnOff values come back exactly as they were stored.
    /// </summary>
    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetActivationState t = ScriptableObject.CreateInstance<ObvobexGuiActionSetActivationState>();
        t.setRenderer = setRenderer;
        t.childrensRenderers = childrensRenderers;
        t.SetCollider = SetCollider;
        t.childrensColliders = childrensColliders;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
