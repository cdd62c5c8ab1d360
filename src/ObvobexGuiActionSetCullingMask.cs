/*
 * Assigns the stored cullingMask to actionCamera when triggered. During editor init with no camera
 * set, it takes the handler's camera and starts the mask from that camera's mask.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

[Group("Camera")]
public class ObvobexGuiActionSetCullingMask : ObvobexGUIActionBase
{
    public Camera actionCamera;
    public int cullingMask;

    public override void InitInEditor(ObvobexGUIEventHandler handler)
    {
        base.InitInEditor(handler);

        if (actionCamera == null)
        {
            actionCamera = handler.camera;
            if (actionCamera != null)
            {
                cullingMask = actionCamera.cullingMask;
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
