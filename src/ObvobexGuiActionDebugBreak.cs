/*
 * Pauses the editor through Debug.Break when the action fires.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;

[Group("DEBUG")]
public class ObvobexGuiActionDebugBreak : ObvobexGUIActionBase {

	public override void DoAction (params object[] data)
	{
		Debug.Break();
	}
}
