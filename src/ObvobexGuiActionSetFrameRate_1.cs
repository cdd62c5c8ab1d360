/*
 * Sets Application.targetFrameRate to the private frameRate of 30 whenever the action runs.
 */
using Obvobex.AGUI.Attributes;
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Application")]
public class ObvobexGuiActionSetFrameRate_1 : ACCESS.Action.AccessActionBase
{
	private int frameRate = 30;
	
	public override void DoAction (params object[] data)
	{
		Application.targetFrameRate = frameRate;
	}
}
