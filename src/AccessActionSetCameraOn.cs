/*
 * Enables, disables or toggles one camera component; if targetCamera is unset at trigger time,
 * nothing happens.
 */
using ACCESS.Action;
using UnityEngine;

/// <summary>
/// Activate/deactivate camera component.
/// </summary>
[ACCESS.Attributes.Group("Camera")]
public class AccessActionSetCameraOn : ACCESS.Action.AccessActionBase
{
    public ActionOnOff set;
    public Camera targetCamera;

    public override void InitInEditor(AccessEventHandler handler)
    {
        base.InitInEditor(handler);

        // Fills the reference only when it is unset and only during editor init, so a camera
        // chosen in the inspector is kept.
        if (targetCamera == null)
            targetCamera = handler._Camera(true);
    }

    public override void DoAction(params object[] data)
    {
        if (targetCamera)
        {
            switch (set)
            {
            case ActionOnOff.On:
                targetCamera.enabled = true;
                break;
            case ActionOnOff.Off:
                targetCamera.enabled = false;
                break;
            case ActionOnOff.PingPong:
                targetCamera.enabled = !targetCamera.enabled;
                break;
            }
        }
    }
}
