/*
 * Calls DoClear on the handler's camera and does nothing when the handler has no camera.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;


[Group("Camera")]
public class ObvobexGuiActionClear_Camera : ObvobexGUIActionBase {
	 
	public override void DoAction (params object[] data)
	{
		if(handler.camera!=null)
		{
			handler.camera.DoClear();
		}
	}
}
