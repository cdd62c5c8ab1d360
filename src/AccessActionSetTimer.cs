/*
 * Starts the handler's DoTimedAction coroutine with this action and a delay. The delay is time, or
 * a random float between time and randomRange when randomRange is non-zero.
 */
using ACCESS.Action;
using UnityEngine;

/// <summary>
/// Starts an timer by the action event.
/// </summary>
[ACCESS.Attributes.Group("Time")]
public class AccessActionSetTimer : ACCESS.Action.AccessActionBase
{
    #region Public Members

    public float randomRange = 0f;
    public float time = 1.0f;

    #endregion

    #region ACCESS Action implementation

    public override void DoAction(params object[] data)
    {
        if (handler == null)
            return;

        if (randomRange != 0)
            handler.StartCoroutine("DoTimedAction", new object[] { this, Random.Range(time,randomRange) });
        else
		    handler.StartCoroutine("DoTimedAction", new object[] { this, time });
    }

    /// <summary>
    /// Stops the started timer.
    /// </summary>
    public void StopTimer()
    {
        // Stopping by name ends every DoTimedAction coroutine on the handler, including those
        // started by other actions sharing it.
        handler.StopCoroutine("DoTimedAction");
    }

    #endregion
}
