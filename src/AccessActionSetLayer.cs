/*
 * Sets target's layer to Layer, and by default its children's layers too.
 */
using UnityEngine;

/// <summary>
/// Sets a layer for the game object.
/// </summary>
[ACCESS.Attributes.Group("GameObject")]
public class AccessActionSetLayer : ACCESS.Action.AccessActionBase
{
	public GameObject target;
	public int Layer;
	public bool withChildrens = true;
	
	public override void DoAction (params object[] data)
	{
		if (target == null)
			return;
		
		if (withChildrens)
		{
			// The list includes target itself but, by default, not inactive children, which keep
			// their layer.
			Transform[] transforms = (target.GetComponentsInChildren<Transform>());
			for (int i = transforms.Length, cnt = 0; cnt < i; cnt++)
			{
				transforms[cnt].gameObject.layer = Layer;
			}
		}
		else
		{
			target.layer = Layer;
		}
	}
}
