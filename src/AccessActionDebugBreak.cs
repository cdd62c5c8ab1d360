/*
 * Pauses the editor through Debug.Break whenever this action runs.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Action;

[Group("DEBUG")]
public class AccessActionDebugBreak : AccessActionBase
{		
	public override void DoAction (params object[] data)
	{	
		Debug.Break();
	}
}
