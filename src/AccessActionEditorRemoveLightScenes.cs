/*
 * DoAction and the static OnOff both have empty bodies, so firing this action changes nothing.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Editor/BuildSetting")]
public class AccessActionEditorRemoveLightScenes: ACCESS.Action.AccessActionBase
{
	public bool exclude;
	
	public override void DoAction (params object[] data)
	{
	}
	
	private static void OnOff(bool exclude)
	{
	}
}
