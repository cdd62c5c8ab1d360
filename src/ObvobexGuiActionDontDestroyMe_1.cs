/*
 * Marks the handler's GameObject to survive scene loads, first through SceneManagerExtension and
 * then Unity's DontDestroyOnLoad.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiActionDontDestroyMe_1 : ACCESS.Action.AccessActionBase
{
	public override void DoAction (params object[] data)
	{
		SceneManagerExtension.MakeMeDontDestroy(handler.gameObject, handler.gameObject, false);

		Object.DontDestroyOnLoad(handler.gameObject);
	}
}
