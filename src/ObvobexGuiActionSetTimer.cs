/*
 * Starts the handler's DoTimedAction coroutine with this action and a delay. The delay is time, or
 * a random float between time and randomRange when randomRange is non-zero.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Starts an timer by the action event.
/// </summary>
[Group("Time")]
public class ObvobexGuiActionSetTimer : ObvobexGUIActionBase
{
    public float randomRange = 0f;
    public float time = 1.0f;

    public override void DoAction(params object[] data)
    {
        if (handler == null)
            return;

        if (randomRange != 0)
            handler.StartCoroutine("DoTimedAction", new object[] { this, Random.Range(time,randomRange) });
        else
            handler.StartCoroutine("DoTimedAction", new object[] { this, time });
    }
}
