/*
 * Enables, disables or toggles one camera component; if camera is unset at trigger time, nothing
 * happens.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

/// <summary>
/// Activate/deactivate camera component.
/// </summary>
[Group("Camera")]
public class ObvobexGuiActionSetCameraOn : ObvobexGUIActionBase
{
    public ActionOnOff set;
    public Camera camera;

    public override void InitInEditor(ObvobexGUIEventHandler handler)
    {
        base.InitInEditor(handler);

        if (camera == null)
            camera = handler.camera;
    }

    public override void DoAction(params object[] data)
    {
        if (camera)
        {
            switch (set)
            {
            case ActionOnOff.On:
                camera.enabled = true;
                break;
            case ActionOnOff.Off:
                camera.enabled = false;
                break;
            case ActionOnOff.PingPong:
                camera.enabled = !camera.enabled;
                break;
            }
        }
    }
}
