/*
 * Fires on click only while a collider exists and is enabled. A first data argument of true skips
 * the ObvobexGuiBase.isOver and enabled checks and fires without data. Otherwise the pointer must
 * be over the object and the component enabled.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;

[Group("Mouse/Mobile")]
[RequireComponent(typeof(Collider))]
public class ObvobexGuiOnClick : ObvobexGUIEventHandler
{
	public override void OnEvent(params object[] data)
	{
		if(collider != null && collider.enabled)
			if(data != null && data.Length > 0 && data[0] is bool && (bool)data[0])
			{
				base.OnEvent();
				return;
			}

		ObvobexGuiBase guiBase = GetComponent<ObvobexGuiBase>();
		if(guiBase == null || !guiBase.isOver)
			return;

		if(collider == null || !collider.enabled || !enabled)
			return;

		base.OnEvent(data);
	}
}
