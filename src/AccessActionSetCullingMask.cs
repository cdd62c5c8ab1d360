/*
 * Assigns the stored cullingMask to actionCamera when triggered. During editor init with no camera
 * set, it takes the handler's camera and starts the mask from that camera's mask.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Camera")]
public class AccessActionSetCullingMask : ACCESS.Action.AccessActionBase
{
    public Camera actionCamera;
    public int cullingMask;

    public override void InitInEditor(AccessEventHandler handler)
    {
        base.InitInEditor(handler);

        if (actionCamera == null)
        {
            actionCamera = handler._Camera(true);
            if (actionCamera != null)
            {
                cullingMask = actionCamera.cullingMask;
                // Clears bit i of the mask for every layer index i that has no
                // name.
                for (int i = 0; i < 32; i++)
                {
                    if (string.IsNullOrEmpty(LayerMask.LayerToName(i)))
                        cullingMask &= ~(1 << i);
                }
            }
        }
    }
    
    public override void DoAction(params object[] data)
    {
        actionCamera.cullingMask = cullingMask;
    }
}
