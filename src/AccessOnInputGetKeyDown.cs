/*
 * Fires OnEvent in the frame that key or any of alternativeKeys goes down. It fires at most once
 * per frame, because a match on key skips the alternatives and the loop stops at the first hit.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Input")]
public class AccessOnInputGetKeyDown : AccessEventHandler
{
	public KeyCode key;
	public KeyCode[] alternativeKeys;
	
	private void Update()
	{
		if(Input.GetKeyDown(key))
		{
			OnEvent();
		}
		else if(alternativeKeys != null)
		{
			for(int i = alternativeKeys.Length, ic = 0; ic < i; ic++)
			{
				if(Input.GetKeyDown(alternativeKeys[ic]))
				{
					OnEvent();
					break;
				}
			}
		}
	}
}
