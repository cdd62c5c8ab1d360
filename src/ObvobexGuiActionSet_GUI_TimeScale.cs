/*
 * Writes timeScale into the static ObvobexGUIEventHandler.TimeScale, which all event handlers
 * share.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;

/// <summary>
/// Sets Obvobex event system time scale. Do not affect to the UnityEngine.Time!
/// </summary>
[Group("Time")]
public class ObvobexGuiActionSet_GUI_TimeScale : ObvobexGUIActionBase
{
    public float timeScale = 0f;

    public override void DoAction(params object[] data)
    {
        ObvobexGUIEventHandler.TimeScale = timeScale;
    }
}
