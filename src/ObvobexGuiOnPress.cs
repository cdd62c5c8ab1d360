/*
 * Forwards events and their data to the base handler only while the component is enabled; requires
 * a BoxCollider.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;

[Group("Mouse/Mobile")]
[RequireComponent(typeof(BoxCollider))]
public class ObvobexGuiOnPress : ObvobexGUIEventHandler
{
	public override void OnEvent (params object[] data)
	{
		if(!enabled)
			return;

		base.OnEvent(data);
	}
}
