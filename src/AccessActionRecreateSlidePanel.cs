/*
 * Asks the referenced AccessLayoutScript to recreate itself, doing nothing when no script is
 * assigned.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT/LayoutScript/Recreate")]
public class AccessActionRecreateSlidePanel : ACCESS.Action.AccessActionBase
{
	public AccessLayoutScript script;

	public override void DoAction(params object[] data)
	{
		if (script != null)
		{
			script.Recreate();
		}
	}
}
