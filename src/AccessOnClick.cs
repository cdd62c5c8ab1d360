/*
 * Fires on click only while a collider exists and is enabled. A first data argument of true skips
 * the guiBase.isOver and enabled checks and fires without data. Otherwise the pointer must be over
 * the object and the component enabled.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Mouse/Mobile")]
[RequireComponent(typeof(Collider))]
public class AccessOnClick : AccessEventHandler
{
	public override void OnEvent(params object[] data)
	{
		if(_Collider(true) != null && _Collider(false).enabled)
			if(data != null && data.Length > 0 && data[0] is bool && (bool)data[0])
			{
				base.OnEvent();
				return;
			}
		
		if(!guiBase.isOver)
			return;
		
		if(_Collider(true) == null || !_Collider(false).enabled || !enabled)
			return;
		
		base.OnEvent(data);
	}
}
