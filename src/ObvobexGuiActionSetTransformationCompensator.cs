using System;
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Utils;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSetTransformationCompensator : Compensator
{
    ///<summary>Transformation Type (Position, Rotation or Scale)</summary>
    public ActionTransformationType transformationType;
    ///<summary>Tranformation animation PlayType (OneTime, OneTimeToBack)</summary>
    public AnimationPlayType playType;
    ///<summary>Gets the current value of the object to transform as from value</summary>
    public bool fromCurrent;
    ///<summary>From value</summary>
    public Vector3 from;
    ///<summary>To Value</summary>
    public Vector3 to;
    ///<summary>Transformation AnimationCurve for the animation</summary>
    public AnimationCurve transformationCurve;
    ///<summary>Animation time in play.</summary>
    public float transformationTime;
    ///<summary>Disable the collider while the animation plays</summary>
    public bool disableColliderInPlay;
    public bool disableColliderInChilds;
    public bool playedTo;
    public ObvobexGuiActionSetTransformation.BackData backData;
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
        ObvobexGuiActionSetTransformation item = (ObvobexGuiActionSetTransformation)action;
        transformationType = item.transformationType;
        playType = item.playType;
        fromCurrent = item.fromCurrent;
        from = item.from;
        to = item.to;
        transformationCurve = item.transformationCurve;
        transformationTime = item.transformationTime;
        disableColliderInPlay = item.disableColliderInPlay;
        disableColliderInChilds = item.disableColliderInChilds;
        playedTo = item.playedTo;
        backData = item.backData;
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetTransformation instance = UnityEngine.ScriptableObject.CreateInstance<ObvobexGuiActionSetTransformation>();

        instance.transformationType = transformationType;
        instance.playType = playType;
        instance.fromCurrent = fromCurrent;
        instance.from = from;
        instance.to = to;
        instance.transformationCurve = transformationCurve;
        instance.transformationTime = transformationTime;
        instance.disableColliderInPlay = disableColliderInPlay;
        instance.disableColliderInChilds = disableColliderInChilds;
        instance.playedTo = playedTo;
        instance.backData = backData;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
