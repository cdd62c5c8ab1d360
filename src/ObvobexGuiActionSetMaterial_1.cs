/*
 * Assigns mat as the shared material of every MeshRenderer on all active GameObjects returned by
 * FindObjectsOfType.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Tool")]
public class ObvobexGuiActionSetMaterial_1 : ACCESS.Action.AccessActionBase
{
	public Material mat;
	
	public override void DoAction (params object[] data)
	{
		GameObject[] tmpList = Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach (GameObject go in tmpList)
		{
			MeshRenderer render = go.GetComponent<MeshRenderer>();
			
			if(render == null)
			{
				continue;
			}
			
			// Shared assignment creates no per-renderer copy.
			render.sharedMaterial = mat;
		}
	}
}
