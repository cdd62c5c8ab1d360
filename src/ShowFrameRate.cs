/*
 * Fills the attached text label with Application.targetFrameRate whenever the Click_Settings
 * message arrives.
 */
using UnityEngine;
using Obvobex.AGUI.Message;

public class ShowFrameRate : MonoBehaviour {

	private AccessTextScript label;

	public void Awake(){
		label = GetComponent<AccessTextScript>();
		Manager.MessageRegister(this, Name.Click_Settings.ConvertToString(), OnShowFrameRate);
	}

	private void OnShowFrameRate()
	{
		label.SetText(UnityEngine.Application.targetFrameRate.ToString());
	}
}
