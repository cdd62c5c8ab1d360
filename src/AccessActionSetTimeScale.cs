/*
 * Sets Unity's global Time.timeScale to time on each trigger; 0 stops time-scaled updates and 1
 * restores normal speed.
 */
using UnityEngine;

/// <summary>
/// Sets the Time.timeScale value.
/// </summary>
[ACCESS.Attributes.Group("Time")]
public class AccessActionSetTimeScale : ACCESS.Action.AccessActionBase
{
    #region Public Members

    public float time = 1.0f;

    #endregion

    #region ACCESS Action implementation

    public override void DoAction(params object[] data)
    {
        Time.timeScale = time;
    }

    #endregion
}
