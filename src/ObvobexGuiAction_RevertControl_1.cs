/*
 * Keeps an on/off revert-control setting in PlayerPrefs under shipInverseState, shows rendererOn
 * or rendererOff to match, and pushes the matching FSM state onto the handler's object.
 * InitInRuntime restores the saved value; each DoAction flips it and saves.
 */
using ACCESS;
using Obvobex.AGUI.FSM;
using UnityEngine;

[Obvobex.AGUI.Attributes.Group("ITAT/RevertControl")]
public class ObvobexGuiAction_RevertControl_1 : ACCESS.Action.AccessActionBase
{
	public Renderer rendererOn;
	
	public Renderer rendererOff;
	
	FSMStates shipRevertControl;

	public override void InitInRuntime (AccessEventHandler _handler)
	{
		base.InitInRuntime (_handler);

		Load();

		if(shipRevertControl == FSMStates.RevertControl_ON)
		{
			rendererOn.enabled = false;
		}

		SetRevertControl(shipRevertControl);
	}
	
	void SetRevertControl(FSMStates state)
	{
		shipRevertControl = state;
		// For ON or OFF exactly one renderer ends up enabled.
		rendererOn.enabled = state == FSMStates.RevertControl_ON;
		rendererOff.enabled = state == FSMStates.RevertControl_OFF;
		
		FSMCore.SetStateOn(state, handler.gameObject);
	}

	public override void DoAction (params object[] data)
	{
		rendererOn.enabled = !rendererOn.enabled;
		// Reads rendererOn after flipping it, keeping rendererOff its opposite.
		rendererOff.enabled = !rendererOn.enabled;
		
		if(rendererOn.enabled)
		{
			SetRevertControl(FSMStates.RevertControl_ON);
		}
		else
		{
			SetRevertControl(FSMStates.RevertControl_OFF);
		}
		
		Save();
	}
	
	private void Load()
	{
		shipRevertControl = (FSMStates)PlayerPrefs.GetInt(
			"shipInverseState", (int)FSMStates.RevertControl_OFF);
	}
	
	private void Save()
	{
		PlayerPrefs.SetInt("shipInverseState", (int)shipRevertControl);
		
		Debug.Log("save: "+shipRevertControl);
	}
}
