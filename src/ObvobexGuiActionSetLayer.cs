/*
 * Sets target's layer to Layer, and by default its children's layers too.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

/// <summary>
/// Sets a layer for the game object.
/// </summary>
[Group("GameObject")]
public class ObvobexGuiActionSetLayer : ObvobexGUIActionBase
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
