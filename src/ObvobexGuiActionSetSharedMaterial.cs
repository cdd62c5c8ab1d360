/*
 * Swaps the material on each listed renderer and skips null entries and a null array. With
 * useSharedMaterial it unloads the renderer's current shared material asset and then assigns the
 * new one as shared. Otherwise it assigns through renderer.material, which gives that renderer its
 * own instance.
 */
using GuiSystem;

using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;

using UnityEngine;

[Group("Material")]
public class ObvobexGuiActionSetSharedMaterial : ObvobexGUIActionBase
{
    public Material material;
    public Renderer[] renderers;
    
    public bool useSharedMaterial = true;
    
    public override void DoAction(params object[] data)
    {
        if (material == null)
        {
            // Only logs a warning; the loop below still runs with the null material.
            Debug.LogWarning(string.Format("No material assigned!"), handler.gameObject);
        }

        if (renderers != null)
        {
            foreach (var renderer in renderers)
            {
                if (renderer != null)
                {
                    if (useSharedMaterial)
                    {
                        // Unloads the old asset while the renderer still references it, just
                        // before that reference is replaced.
                        Resources.UnloadAsset(renderer.sharedMaterial);
                        renderer.sharedMaterial = material;
                    }
                    else
                    {
                        renderer.material = material;
                    }
                }
            }
        }
    }
}
