/*
 * Sets Unity's target frame rate to frameRate, which is private and fixed at 30.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

[Group("Application")]
public class ObvobexGuiActionSetFrameRate : ObvobexGUIActionBase
{
    private int frameRate = 30;

    public override void DoAction(params object[] data)
    {
        Application.targetFrameRate = frameRate;
    }
}
