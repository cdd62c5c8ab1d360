/*
 * Drives a styled button from the left mouse button. Input comes from a raycast hit on its own
 * transform or, when it has no collider, is on all the time, and each frame Update picks the
 * normal, hover or active style and sends the configured down, held and up messages naming this
 * button.
 */
using UnityEngine;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Attributes;

[Group("Layout/Button")]
public class ButtonBaseScript : StyleScript
{
	public string buttonDownMessageName;
	public string buttonUpMessageName;
	public string buttonMessageName;

	private bool isPressed;
	internal bool isInput;

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		base.Parse(_parent, doParent);
	}

	protected void Start()
	{
		if (collider)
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
		if (usingFsm && FSMCore.IsAnyStateValid(fsmStates) == false)
			return;

		// The release is handled before the input check, so the up message still fires after the
		// pointer has left the button, as long as the press began on it.
		if (InputManager.GetMouseButtonUp(0))
		{
			if (isPressed && string.IsNullOrEmpty(buttonUpMessageName) == false)
			{
				Manager.MessageCall<ButtonBaseScript>(this, buttonUpMessageName, this);
			}
			isPressed = false;
		}
		if (isInput)
		{
			if (InputManager.GetMouseButtonDown(0))
			{
				isPressed = true;
				if (string.IsNullOrEmpty(buttonDownMessageName) == false)
				{
					Manager.MessageCall<ButtonBaseScript>(this, buttonDownMessageName, this);
				}
			}
			if (isPressed)
			{
				State = style.active;
				if (string.IsNullOrEmpty(buttonMessageName) == false)
				{
					// Sent every frame while the button is pressed and has input, not just once.
					Manager.MessageCall<ButtonBaseScript>(this, buttonMessageName, this);
				}
			}
			else
			{
				State = style.hover;
			}

			if (collider)
			{
				// With a collider, input lasts one frame and must be renewed by another raycast
				// hit.
				isInput = false;
			}
		}
		else
		{
			State = style.normal;
		}
	}

	private void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _transform)
		{
			isInput = true;
		}
	}
}
