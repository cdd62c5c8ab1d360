/*
 * Fires OnEvent when any listed FSM state reports that it was enabled. Enabling registers
 * OnStateEnabled under each state name only while usingFsm is set, and disabling always
 * unregisters, with null fsmStates treated as empty.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.FSM;
using ACCESS.Message;

[Group("FSM")]
public class AccessOnFsmStateEnabled : AccessEventHandler
{
	internal override void AOnEnable()
	{
		if(!usingFsm)
			return;
		int limit1 = (fsmStates == null) ? 0 : fsmStates.Length;
		if(fsmStates != null)
			for(int i1 = 0; i1 < limit1; i1++)
				Manager.MessageRegister<bool>(this, fsmStates[i1].ToString(), OnStateEnabled);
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
		if(stateEnabled && usingFsm && enabled)
			OnEvent();
	}
}
