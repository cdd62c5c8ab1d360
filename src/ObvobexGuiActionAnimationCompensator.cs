/*
 * Records an ObvobexGuiActionAnimation's play type, fade length, fixed clip and array of random
 * clips, plus the common fields, and rebuilds the action from them. Serialize and Deserialize copy
 * the same fields; their order differs slightly, which has no effect because each assignment
 * stands alone.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionAnimationCompensator : Compensator
{
    public ActionAnimationType type;
    public float fadeLength;
    public AnimationClip animationClip;
    public AnimationClip[] randomAnimationClips;
    public UIN id;
    public bool isOpenedInEditor;
    public bool inAction;
    public FSMStates[] fsmStates;
    public float waitBeforeAction;

    /// <summary>
    /// Casting throws InvalidCastException for other action types; clip references and the
    /// randomAnimationClips array are kept by reference, not duplicated.
    /// </summary>
    public override void Serialize(ObvobexGUIActionBase action)
    {
        ObvobexGuiActionAnimation t = (ObvobexGuiActionAnimation)action;
        type = t.type;
        animationClip = t.animationClip;
        fadeLength = t.fadeLength;
        randomAnimationClips = t.randomAnimationClips;
        id = t.id;
        isOpenedInEditor = t.isOpenedInEditor;
        inAction = t.inAction;
        fsmStates = t.fsmStates;
        waitBeforeAction = t.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionAnimation t = ScriptableObject.CreateInstance<ObvobexGuiActionAnimation>();
        t.type = type;
        t.fadeLength = fadeLength;
        t.animationClip = animationClip;
        t.randomAnimationClips = randomAnimationClips;
        t.id = id;
        t.isOpenedInEditor = isOpenedInEditor;
        t.inAction = inAction;
        t.fsmStates = fsmStates;
        t.waitBeforeAction = waitBeforeAction;

        return t;
    }
}
