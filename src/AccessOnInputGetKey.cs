/*
 * Fires OnEvent on every frame in which key or any of alternativeKeys is held. It fires at most
 * once per frame, because a match on key skips the alternatives and the loop stops at the first
 * hit.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Input")]
public class AccessOnInputGetKey : AccessEventHandler
{
	public KeyCode key;
	public KeyCode[] alternativeKeys;
	
	private void Update()
	{
		if(Input.GetKey(key))
		{
			OnEvent();
		}
		else if(alternativeKeys != null)
		{
			for(int i = alternativeKeys.Length, ic = 0; ic < i; ic++)
			{
				if(Input.GetKey(alternativeKeys[ic]))
				{
					OnEvent();
					break;
				}
			}
		}
	}
}
