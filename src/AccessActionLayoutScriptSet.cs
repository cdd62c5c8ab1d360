/*
 * Copies the configured width and height onto the referenced AccessLayoutScript each time the
 * action runs.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT/LayoutScript/Set Width and Height")]
public class AccessActionLayoutScriptSet : ACCESS.Action.AccessActionBase
{
	public AccessLayoutScript script;

	public float width;

	public float height;

	bool enableW;

	bool enableH;

	public override void DoAction(params object[] data)
	{
		script.width = width;
		script.height = height;
	}
}
