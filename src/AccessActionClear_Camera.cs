/*
 * Calls DoClear on the handler's camera, but only when _Camera(true) returns non-null.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Action;

[Group("Camera")]
public class AccessActionClear_Camera : AccessActionBase
{
	public override void DoAction (params object[] data)
	{
		if(handler._Camera(true)!= null){
			handler._Camera(false).DoClear();
		}
	}
}
