/*
 * Animates the local position, rotation or scale of the handler's transform by filling backData
 * and starting the handler's DoTimedTransformationAction coroutine. When transformationTime is
 * zero or less, it applies the end value at once instead. playedTo selects which pair of ends
 * backData runs between.
 */
using ACCESS.Action;
using UnityEngine;

/// <summary>
/// Sets transformations for the component and its childs.
/// </summary>
[ACCESS.Attributes.Group("Transform")]
public class AccessActionSetTransformation : ACCESS.Action.AccessActionBase
{
    #region Public Members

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

    #endregion

    #region Private members

    Transform _transform;

    #endregion

    #region ACCESS Action implementation

    public override void InitInRuntime(AccessEventHandler handler)
    {
        base.InitInRuntime(handler);
        // Always the handler's own transform, not the transform of this action's object.
        _transform = handler.transform;
    }

    public override void DoAction(params object[] data)
    {
        // An inactive handler does nothing, since Unity cannot start coroutines on an inactive
        // object.
        if (!handler.gameObject.activeInHierarchy)
            return;

        // After a play to the target, to becomes the current value and from stays the configured
        // start; rotation is read as Euler angles.
        if (playedTo)
        {
            switch (transformationType)
            {
                case ActionTransformationType.Position:
                    backData.to = _transform.localPosition;
                    break;
                case ActionTransformationType.Rotation:
                    backData.to = _transform.localRotation.eulerAngles;
                    break;
                case ActionTransformationType.Scale:
                    backData.to = _transform.localScale;
                    break;
            }
            backData.from = from;
        }
        else
        {
            backData.to = to;

            // fromCurrent starts the run from where the transform is now instead of from the
            // configured start.
            if (!fromCurrent)
                backData.from = from;
            else
            {
                switch (transformationType)
                {
                    case ActionTransformationType.Position:
                        backData.from = _transform.localPosition;
                        break;
                    case ActionTransformationType.Rotation:
                        backData.from = _transform.localRotation.eulerAngles;
                        break;
                    case ActionTransformationType.Scale:
                        backData.from = _transform.localScale;
                        break;
                }
            }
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
                // Example with PingPong: the first trigger sets the value to Lerp(from, to,
                // curve(1)) and sets playedTo. The next trigger makes to the current value and
                // samples curve(0); for a curve starting at 0, this puts the transform back at
                // from.
                float time = 1;
                if (playType == AnimationPlayType.PingPong && playedTo)
                    time = 0;

                switch (transformationType)
                {
                    case ActionTransformationType.Position:
                        _transform.localPosition = AccessEventHandler.FixNaN(Vector3.Lerp(backData.from, backData.to, transformationCurve.Evaluate(time)));
                        break;
                    case ActionTransformationType.Rotation:
                        _transform.localRotation = Quaternion.Euler(AccessEventHandler.FixNaN(Vector3.Lerp(backData.from, backData.to, transformationCurve.Evaluate(time))));
                        break;
                    case ActionTransformationType.Scale:
                        _transform.localScale = AccessEventHandler.FixNaN(Vector3.Lerp(backData.from, backData.to, transformationCurve.Evaluate(time)));
                        break;
                }

                // Only PingPong flips playedTo; other play types leave it unchanged.
                if (playType == AnimationPlayType.PingPong)
                    playedTo = !playedTo;
            }
            else
                handler.StartCoroutine("DoTimedTransformationAction", this);
        }

        #endregion
    }

    #region Transformation data for process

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

    #endregion
}
