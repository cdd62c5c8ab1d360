/*
 * Loads levelName once it can be streamed, waiting on a "light" variant when the Device_iPhone4
 * FSM state is set. The suffix is stripped before loading, either directly or through
 * SceneManager.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using ACCESS;
using Obvobex.AGUI.FSM;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT")]
public class ObvobexGuiAction_LoadLevel_1 : ACCESS.Action.AccessActionBase
{
	public string levelName;

	public bool simpleLoad;

	public override void DoAction (params object[] data)
	{
		string loadName = levelName;

		if (FSMCore.GetStateCondition(FSMStates.Device_iPhone4))
		{
			loadName += "light";
		}

		StartCoroutine(WaitLoadReady(loadName));
	}

	IEnumerator WaitLoadReady(string levelName)
	{
		// Yields one frame per check until the level is ready.
		while(!Application.CanStreamedLevelBeLoaded(levelName))
		{
			yield return null;
		}

		levelName = levelName.Replace("light", string.Empty);

		if (simpleLoad)
		{
			Application.LoadLevel(levelName);
		}
		else
		{
			SceneManager.Instance.LoadLevel(levelName);
		}
	}
}
