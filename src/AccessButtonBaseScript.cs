/*
 * Drives a styled button from the left mouse button. Input comes from a raycast hit on its own
 * transform or, when it has no collider, is on all the time, and each frame Update picks the
 * NORMAL, HOVER or ACTIVE state and sends the configured down, held and up messages naming this
 * button.
 */
using UnityEngine;
using ACCESS.FSM;
using ACCESS.Message;
using ACCESS.Attributes;

[Group("Layout/Button")]
public class AccessButtonBaseScript : AccessStyleScript
{
	public MessageName buttonDownMessageName;
	public MessageName buttonUpMessageName;
	public MessageName buttonMessageName;

	bool isPressed;
	internal bool isInput;

	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		base.Parse(_parent, doParent);
	}

	protected void Start()
	{
		if (_Collider(false) != null)
		{
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else
		{
			isInput = true;
		}
	}

	protected void Update()
	{
		if (usingFsm && !FSMCore.IsAnyStateActive(fsmStates)) return;

		// The release is handled before the input check, so the up message still fires after the
		// pointer has left the button, as long as the press began on it.
		if (AccessInputManager.GetMouseButtonUp(0))
		{
			if (isPressed && buttonUpMessageName != MessageName.NONE) Manager.MessageCall<AccessButtonBaseScript>(this, buttonUpMessageName, this);
			isPressed = false;
		}

		if (isInput)
		{
			if (AccessInputManager.GetMouseButtonDown(0))
			{
				isPressed = true;
				if (buttonDownMessageName != MessageName.NONE) Manager.MessageCall<AccessButtonBaseScript>(this, buttonDownMessageName, this);
			}

			if (isPressed)
			{
				State = AccessStyleState.ACTIVE;
				// Sent every frame while the button is pressed and has input, not just once.
				if (buttonMessageName != MessageName.NONE) Manager.MessageCall<AccessButtonBaseScript>(this, buttonMessageName, this);
			}
			else
			{
				State = AccessStyleState.HOVER;
			}

			// With a collider, input lasts one frame and must be renewed by another raycast hit.
			if (_Collider(false) != null) isInput = false;
		}
		else
		{
			State = AccessStyleState.NORMAL;
		}
	}

	void OnDestroy()
	{
		if (_Collider(false) != null)
		{
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
	}

	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _Transform(false)) isInput = true;
	}
}
