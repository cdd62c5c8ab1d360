/*
 * Fires OnEvent when any listed FSM state reports that it was disabled. While usingFsm is set,
 * enabling registers OnStateEnabled under each state's message name and disabling unregisters it.
 * The callback checks usingFsm and enabled again, so later messages are ignored.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.FSM;
using ACCESS.Message;

[Group("FSM")]
public class AccessOnFsmStateDisabled : AccessEventHandler {

	internal override void AOnEnable()
	{
		if(!usingFsm)
			return;
		int limit1 = (fsmStates == null) ? 0 : fsmStates.Length;
		if(fsmStates != null)
			for(int i1 = 0; i1 < limit1; i1++)
				Manager.MessageRegister<bool>(this, ACCESS.FSM.MessageNamesExtender.ConvertToString(fsmStates[i1]), OnStateEnabled);
	}
	
	internal override void AOnDisable()
	{
		int limit2 = (fsmStates == null) ? 0 : fsmStates.Length;
		if(fsmStates != null)
			for(int i2 = 0; i2 < limit2; i2++)
				Manager.MessageUnRegister<bool>(this, fsmStates[i2].ToString(), OnStateEnabled);
	}
	
	private void OnStateEnabled(bool stateEnabled)
	{
		if(!stateEnabled && usingFsm && enabled)
			OnEvent();
	}
}
