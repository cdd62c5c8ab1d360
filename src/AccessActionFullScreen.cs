/*
 * Switches between full screen at the last listed resolution and windowed mode, either to a fixed
 * choice or by toggling.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Screen")]
public class AccessActionFullScreen : ACCESS.Action.AccessActionBase
{
	public bool setFullOff;
	public bool setFullOn;

	public override void DoAction(params object[] data)
	{
		if (IsManual())
		{
			if (setFullOn)
			{
				Resolution res = Screen.resolutions[Screen.resolutions.Length - 1];
				Screen.SetResolution(res.width, res.height, true);
			}
			else
			{
				Screen.fullScreen = false;
			}
		}
		else
		{
			if (!Screen.fullScreen)
			{
				Resolution res = Screen.resolutions[Screen.resolutions.Length - 1];
				Screen.SetResolution(res.width, res.height, true);
			}
			else
			{
				Screen.fullScreen = false;
			}
		}
	}

	private bool IsManual()
	{
		// Manual only when exactly one flag is set; both equal means toggle the current state.
		return setFullOn != setFullOff;
	}
}
