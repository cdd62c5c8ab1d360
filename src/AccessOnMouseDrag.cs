/*
 * Press handler that, like AccessOnPress, forwards events only while the component is enabled.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Tower Defense/Mouse")]
[RequireComponent(typeof(BoxCollider))]
public class AccessOnMouseDrag : AccessOnPress
{
	public override void OnEvent(params object[] data)
	{
		if(!enabled)
			return;

		base.OnEvent(data);
	}
}
