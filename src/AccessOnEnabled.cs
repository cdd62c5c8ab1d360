/*
 * Fires OnEvent on enable, either at once or, with waitOneFrame set while playing, one frame later
 * through a coroutine; with waitOneFrame set in the editor it does not fire.
 */
using UnityEngine;
using System.Collections;

public class AccessOnEnabled : AccessEventHandler
{
	public bool waitOneFrame;
	
	internal override void AOnEnable()
	{
		if(!waitOneFrame)
			OnEvent();
		else if(Application.isPlaying)
			StartCoroutine("WaitOneFrame");
	}
	
	private IEnumerator WaitOneFrame()
	{
		yield return null;
		OnEvent();
	}
}
