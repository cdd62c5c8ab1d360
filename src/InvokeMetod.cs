/*
 * Waits for the message named by waitEvent, then calls Recreate on this object's
 * AccessSlidePanelScript. waitEvent is read once in Awake.
 */
using static Obvobex.AGUI.Message.Manager;
using Obvobex.AGUI.Message;
using UnityEngine;

public class InvokeMetod : MonoBehaviour {
	
	public Name waitEvent;
	// Use this for initialization
	protected void Awake()
	{
		Manager.MessageRegister( this,Obvobex.AGUI.Message.MessageNamesExtender.ConvertToString(waitEvent) ,InvokeRecreate);	
	}

	void InvokeRecreate(){
		GetComponent<AccessSlidePanelScript>().Recreate();
	}
}
