/*
 * Stops running in the background, then asks the application to quit.
 */
using UnityEngine;
using ACCESS;
using ACCESS.Attributes;

[Group("General")]
public class ApplicationQuit : ACCESS.Action.AccessActionBase
{
	public override void DoAction(params object [] data)
	{
		Application.runInBackground = false;
		Application.Quit();	
	}
}
