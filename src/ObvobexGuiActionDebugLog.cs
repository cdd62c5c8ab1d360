/*
 * Logs logText with the handler as context, so clicking the message highlights that object.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;

[Group("DEBUG")]
public class ObvobexGuiActionDebugLog : ObvobexGUIActionBase {

	public string logText = "Enter your debug message here";
	public override void DoAction (params object[] data)
	{
		Debug.Log(logText, this.handler);
	}
}
