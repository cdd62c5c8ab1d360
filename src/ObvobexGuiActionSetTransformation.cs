/*
 * Animates the local position, rotation or scale of the handler's transform by filling backData
 * and starting the handler's DoTimedTransformationAction coroutine. When transformationTime is
 * zero or less, it applies the end value at once instead. playedTo selects which pair of ends
 * backData runs between.
 */
using Obvobex.AGUI;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

/// <summary>
/// Sets transformations for the component and its childs.
/// </summary>
[Group("Transform")]
public class ObvobexGuiActionSetTransformation : ObvobexGUIActionBase
{
    public ActionTransformationType transformationType;
    public AnimationPlayType playType;
    public bool fromCurrent = false;
    public float transformationTime = 1.0f;
    public Vector3 from;
    public Vector3 to;
    public AnimationCurve transformationCurve;
    public bool disableColliderInPlay = true;
    public bool disableColliderInChilds = true;

    [HideInInspector]
    public bool playedTo = false;

    public BackData backData = new BackData();

    Transform _transform;

    public override void InitInRuntime(ObvobexGUIEventHandler handler)
    {
        base.InitInRuntime(handler);
        _transform = handler.transform;
    }

    public override void DoAction(params object[] data)
    {
        // An inactive handler does nothing, since Unity cannot start coroutines on an inactive
        // object.
        if (!handler.gameObject.activeInHierarchy)
            return;

        if (playedTo)
        {
            backData.to = Current();
            backData.from = from;
        }
        else
        {
            backData.to = to;
            backData.from = fromCurrent ? Current() : from;
        }

        // While an animation runs, only PingPong reacts: it reuses the elapsed time as the new
        // duration and restarts both coroutines by name.
        if (inAction)
        {
            if (playType == AnimationPlayType.PingPong)
            {
                backData.transformationTime = backData.currentTime;

                handler.StopCoroutine("DoTimedTransformationAction");
                handler.StopCoroutine("DoTimedTransformationActionProcessor");
                handler.StartCoroutine("DoTimedTransformationAction", this);
            }
        }
        else
        {
            backData.transformationTime = transformationTime;
            backData.currentTime = 0;

            if (transformationTime <= 0)
            {
                // The curve is sampled at 1, or at 0 once a PingPong has played to the target.
                float time = 1;
                if (playType == AnimationPlayType.PingPong && playedTo)
                    time = 0;

                Vector3 value = ObvobexGUIEventHandler.FixNaN(Vector3.Lerp(backData.from, backData.to, transformationCurve.Evaluate(time)));
                switch (transformationType)
                {
                    case ActionTransformationType.Position:
                        _transform.localPosition = value;
                        break;
                    case ActionTransformationType.Rotation:
                        _transform.localRotation = Quaternion.Euler(value);
                        break;
                    case ActionTransformationType.Scale:
                        _transform.localScale = value;
                        break;
                }

                if (playType == AnimationPlayType.PingPong)
                    playedTo = !playedTo;
            }
            else
                handler.StartCoroutine("DoTimedTransformationAction", this);
        }
    }

    /// <summary>
    /// The transform's current local value of transformationType; rotation as Euler angles.
    /// </summary>
    Vector3 Current()
    {
        switch (transformationType)
        {
            case ActionTransformationType.Rotation:
                return _transform.localRotation.eulerAngles;
            case ActionTransformationType.Scale:
                return _transform.localScale;
            default:
                return _transform.localPosition;
        }
    }

    /// <summary>
    /// Per-run values shared with the coroutine: the two ends, the elapsed time and the duration.
    /// </summary>
    public class BackData
    {
        public Vector3 from;
        public Vector3 to;
        public float currentTime = 0;
        public float transformationTime = 1;
    }
}
