/*
 * Breaks the handler's action chain when any state in interruptIfStateOn is active, or when none
 * in interruptIfStateOff is. Both checks run, so BreakActionsChain can be called twice.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.FSM;
using ACCESS.Action;

[Group("Conditions/FSM")]
public class AccessActionChainInterruptor : AccessActionBase {

	public FSMStates[] interruptIfStateOn;
	public FSMStates[] interruptIfStateOff;
	
	public override void DoAction (params object[] data)
	{
		if (FSMCore.IsAnyStateActive(interruptIfStateOn))
			handler.BreakActionsChain(this);
		
		if(!FSMCore.IsAnyStateActive(interruptIfStateOff))
			handler.BreakActionsChain(this);
			
	}
}
