/*
 * Checkbox that toggles when the mouse is released after a press made while the pointer was over
 * it. Pointer presence comes from raycast messages when there is a collider; otherwise it counts
 * as always over. Update sets the child check button's style each frame. A toggle sends
 * checkChangedMessageName unless it is NONE. Start finds checkButton, and both Update and the
 * IsChecked setter need it.
 */
using UnityEngine;
using ACCESS.Message;
using ACCESS.Attributes;
using ACCESS.FSM;

[Group("Layout/Checkbox")]
public class AccessCheckboxScript : AccessLayoutScript
{
	public bool isChecked;
	public MessageName checkChangedMessageName;
	[HideInInspector]
	public bool isEditorUnfoldCheckbox = false;

	AccessCheckButtonScript checkButton;

	bool isPressed;
	bool isInput;

	public bool IsChecked
	{
		get { return isChecked; }
		// Writes both the field and the child button, so checkButton must already be found.
		set { isChecked = checkButton.isOn = value; }
	}

	#region VIRTUAL_FUNCTIONS
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.Checkbox;
		base.Parse(_parent, true);

		ParseChildren();
	}

	protected void Start()
	{
		checkButton = _Transform().GetComponentInChildren<AccessCheckButtonScript>();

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
		// Does nothing while FSM gating is on and none of the listed states is active.
		if (usingFsm && !FSMCore.IsAnyStateActive(fsmStates)) return;

		// A release anywhere toggles if a press was recorded. isPressed is only set while the
		// pointer is over the box.
		if (AccessInputManager.GetMouseButtonUp(0))
		{
			if (isPressed)
			{
				IsChecked = !IsChecked;
				if (checkChangedMessageName != MessageName.NONE) Manager.MessageCall(this, checkChangedMessageName, this);
			}

			isPressed = false;
		}

		if (isInput)
		{
			if (AccessInputManager.GetMouseButtonDown(0)) isPressed = true;

			if (isPressed)
			{
				checkButton.State = IsChecked ? AccessStyleState.CHECKED_PRESSED : AccessStyleState.NORMAL_PRESSED;
			}
			else
			{
				checkButton.State = IsChecked ? AccessStyleState.CHECKED_HOVER : AccessStyleState.NORMAL_HOVER;
			}

			// With a collider, isInput is cleared every frame and only the next raycast message
			// over this transform sets it again.
			if (_Collider(false) != null) isInput = false;
		}
		else
		{
			checkButton.State = IsChecked ? AccessStyleState.CHECKED : AccessStyleState.NORMAL;
		}
	}

	void OnDestroy()
	{
		if (_Collider(false) != null)
		{
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
	}
	#endregion

	#region PRIVATE_FUNCTIONS
	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _Transform()) isInput = true;
		else isInput = false;
	}
	#endregion
}
