/*
 * Animates the _Color of a material by filling backData and starting the handler's
 * DoTimedColorAction coroutine, which receives this action. The colour saved at runtime init is
 * restored when the message listeners are cleared.
 */
using ACCESS.Action;
using ACCESS.Message;
using UnityEngine;

/// <summary>
/// Changee Color property of the material.
/// </summary>
public class AccessActionSetColorRGBA : ACCESS.Action.AccessActionBase
{
    public AnimationPlayType playType;
    public Material material;
    public bool fromCurrent = false;
    public float time = 1;
    public Color from;
    public Color to;
    public AnimationCurve transformationCurve;

    Color _srcColor;
    bool _registeredToClear;

    [HideInInspector]
    public bool playedTo = false;

    public BackData backData = new BackData();

    public override void InitInRuntime(AccessEventHandler handler)
    {
        base.InitInRuntime(handler);

        // Saved once here; OnMessageListenersClear restores this colour.
        if (material && material.HasProperty("_Color"))
            _srcColor = material.color;
    }

    public override void DoAction(params object[] data)
    {
        if (!material || !material.HasProperty("_Color"))
            return;

        // Registers the restore callback on the first trigger only.
        if (!_registeredToClear)
        {
            Manager.OnClearListenersRegister(OnMessageListenersClear);
            _registeredToClear = true;
        }

        // After a play to the target, backData takes the current colour as to and the configured
        // from as from. Otherwise to is the target, and from is either the configured from or,
        // with fromCurrent, the current colour.
        if (playedTo)
        {
            backData.to = material.color;
            backData.from = from;
        }
        else
        {
            backData.to = to;

            if (!fromCurrent)
                backData.from = from;
            else
                backData.from = material.color;
        }

        // While an animation runs, only PingPong reacts: the elapsed time becomes the new duration
        // and both coroutines are restarted by name. Other play types ignore the trigger.
        if (inAction)
        {
            if (playType == AnimationPlayType.PingPong)
            {
                backData.transformationTime = backData.currentTime;

                handler.StopCoroutine("DoTimedColorAction");
                handler.StopCoroutine("DoTimedColorActionProcessor");
                handler.StartCoroutine("DoTimedColorAction", this);
            }
        }
        else
        {
            // A fresh run starts at zero elapsed time with the full configured time.
            backData.transformationTime = time;
            backData.currentTime = 0;

            handler.StartCoroutine("DoTimedColorAction", this);
        }
    }

    void OnMessageListenersClear()
    {
        if (material)
            material.color = _srcColor;
    }

    /// <summary>
    /// Per-run values shared with the coroutine: the two end colours, the elapsed time and the
    /// duration.
    /// </summary>
    public class BackData
    {
        public Color from;
        public Color to;
        public float currentTime = 0.0f;
        public float transformationTime = 1.0f;
    }
}
