using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiActionSetColorRGBACompensator : Compensator
{
    ///<summary>The animation PlayType</summary>
    public AnimationPlayType playType;
    ///<summary>The Cached Material with color to alterate</summary>
    public Material material;
    ///<summary>From Color is the same of Current color inside the Cached Material</summary>
    public bool fromCurrent;
    ///<summary>The from color</summary>
    public Color from;
    ///<summary>To color</summary>
    public Color to;
    ///<summary>The AnimationCurve for elastic Transformation</summary>
    public AnimationCurve transformationCurve;
    ///<summary>Animation duration time</summary>
    public float time;
    ///<summary>Backward animation variables</summary>
    public ObvobexGuiActionSetColorRGBA.BackData backData;
    public bool playedTo;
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
        ObvobexGuiActionSetColorRGBA item = (ObvobexGuiActionSetColorRGBA)action;

        playType = item.playType;
        material = item.material;
        fromCurrent = item.fromCurrent;
        from = item.from;
        to = item.to;
        transformationCurve = item.transformationCurve;
        time = item.time;
        backData = item.backData;
        playedTo = item.playedTo; 
        id = item.id;
        isOpenedInEditor = item.isOpenedInEditor;
        inAction = item.inAction;
        fsmStates = item.fsmStates;
        waitBeforeAction = item.waitBeforeAction;
    }

    public override ObvobexGUIActionBase Deserialize()
    {
        ObvobexGuiActionSetColorRGBA instance = ScriptableObject.CreateInstance<ObvobexGuiActionSetColorRGBA>();

        instance.playType = playType;
        instance.material = material;
        instance.fromCurrent = fromCurrent;
        instance.from = from;
        instance.to = to;
        instance.transformationCurve = transformationCurve;
        instance.time = time;
        instance.backData = backData;
        instance.playedTo = playedTo;
        instance.id = id;
        instance.isOpenedInEditor = isOpenedInEditor;
        instance.inAction = inAction;
        instance.fsmStates = fsmStates;
        instance.waitBeforeAction = waitBeforeAction;
        return instance;
    }
}
