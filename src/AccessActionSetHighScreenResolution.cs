/*
 * Applies the last entry of Screen.resolutions in full screen, using the private fullscreen flag
 * that starts true.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Screen")]
public class AccessActionSetHighScreenResolution : ACCESS.Action.AccessActionBase
{
	private bool fullscreen = true;

	public override void DoAction(params object[] data)
	{
		Screen.SetResolution(
			Screen.resolutions[Screen.resolutions.Length - 1].width,
			Screen.resolutions[Screen.resolutions.Length - 1].height, fullscreen);
	}
}
