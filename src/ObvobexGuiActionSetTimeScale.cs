/*
 * Sets Unity's global Time.timeScale to time on each trigger; 0 stops time-scaled updates and 1
 * restores normal speed.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Sets the Time.timeScale value.
/// </summary>
[Group("Time")]
public class ObvobexGuiActionSetTimeScale : ObvobexGUIActionBase
{
    public float time = 1.0f;

    public override void DoAction(params object[] data)
    {
        Time.timeScale = time;
    }
}
