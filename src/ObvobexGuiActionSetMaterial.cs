/*
 * Assigns mat as the shared material of every MeshRenderer on the active objects that
 * FindObjectsOfType returns, and skips objects that have none.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;

using UnityEngine;

[Group("Tool")]
public class ObvobexGuiActionSetMaterial : ObvobexGUIActionBase 
{    
    public Material mat;
    
    public override void DoAction(params object[] data)
    {
        GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        
        for (int i = 0; i < objs.Length; i++)
        {
            MeshRenderer mr = objs[i].GetComponent<MeshRenderer>();
            
            if (mr == null)
            {
                continue;
            }
            
            // Assigning sharedMaterial avoids creating per-renderer material instances.
            mr.sharedMaterial = mat;
            
        }
    }
}
