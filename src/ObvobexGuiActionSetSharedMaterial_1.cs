/*
 * Puts material on each non-null entry in renderers, either as the shared material after unloading
 * the previous one, or through renderer.material, which gives that renderer its own instance.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Material")]
public class ObvobexGuiActionSetSharedMaterial_1 : ACCESS.Action.AccessActionBase
{
	public bool useSharedMaterial = true;
	
	public Material material;

	public Renderer[] renderers;

	public override void DoAction (params object[] data)
	{
		if(material == null)
		{
			// Passing the handler's object as context ties the warning to it; assignment still
			// proceeds.
			Debug.LogWarning(string.Format("No material assigned!"), 
			                 handler.gameObject);

		}

		if (renderers != null)
		{
			int count = renderers.Length;

			for (int i = 0; i < count; i++)
			{
				Renderer renderer = renderers[i];

				if (renderer != null)
				{
					if(useSharedMaterial)
					{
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
