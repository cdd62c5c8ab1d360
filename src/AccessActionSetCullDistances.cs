/*
 * Applies a per-layer cull distance array to a camera, falling back to the handler's camera when
 * none is set. It also answers whether a layer is in that camera's culling mask.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Camera")]
public class AccessActionSetCullDistances : ACCESS.Action.AccessActionBase
{
    public Camera actionCamera;
    public float[] layerCullDistances;
    
    public override void DoAction(params object[] data)
    {
        UpdateLayers();
    }

    public override void InitInRuntime(AccessEventHandler handler)
    {
        base.InitInRuntime(handler);

        if (actionCamera == null)
            actionCamera = handler._Camera(true);
    }
    
    public void UpdateLayers()
    {
        if (actionCamera == null)
            actionCamera = handler._Camera(true);
        
        // A null array leaves the camera unchanged; otherwise the array is assigned as it is.
        if (layerCullDistances != null)
            actionCamera.layerCullDistances = layerCullDistances;
    }
    
    private LayerMask CampareLayers(LayerMask mask)
    {
        if (actionCamera == null)
            actionCamera = handler._Camera(true);
        
        LayerMask returnLayers = actionCamera.cullingMask;
        
        for (int i = 0; i < 32; i++)
        {
            if (mask == (mask | (1 << i)))
            {
                if (returnLayers != (returnLayers | (1 << i)))
                    returnLayers += (int)Mathf.Pow(2, i);
            }
            else if (returnLayers == (returnLayers | (1 << i)))
                returnLayers -= (int)Mathf.Pow(2, i);
        }
        
        return returnLayers;
    }
    
    /// <summary>
    /// A layer is in the mask when ORing in its bit changes nothing. With cullingMask 5, layer 2
    /// gives 5|4 = 5, so true; layer 1 gives 5|2 = 7, so false.
    /// </summary>
    public bool HasLayer(int layerID)
    {
        if (actionCamera == null)
            actionCamera = handler._Camera(true);
        
        return actionCamera.cullingMask == (actionCamera.cullingMask | (1 << layerID));
    }
    
    public bool HasLayer(string layerName)
    {
        if (actionCamera == null)
            actionCamera = handler._Camera(true);
        
        int layerID = LayerMask.NameToLayer(layerName);
        
        return actionCamera.cullingMask == (actionCamera.cullingMask | (1 << layerID));
    }
}
