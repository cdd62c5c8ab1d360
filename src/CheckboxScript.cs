/*
 * Toggles a checked flag when the left mouse button is pressed and released with input on the
 * checkbox, and sends the configured change message. Each frame it sets the child check button's
 * style to the normal, hover or active variant, using the on variants when checked.
 */
using UnityEngine;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Attributes;

[Group("Layout/Checkbox")]
public class CheckboxScript : LayoutScript
{
	public bool isChecked;

	public string checkChangedMessageName;

	[HideInInspector]
	public bool isEditorUnfoldCheckbox;

	private CheckButtonScript checkButton;

	private bool isPressed;
	private bool isInput;

	#region public
	public bool IsChecked
	{
		get { return isChecked; }
		set
		{
			// Keeps the child button's isOn in step; the child is found in Start, so this setter
			// needs Start to have run.
			isChecked = checkButton.isOn = value;
		}
	}
	#endregion

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.Checkbox;
		base.Parse(_parent);
		ParseChildren();
	}

	protected void Start()
	{
		checkButton = _transform.GetComponentInChildren<CheckButtonScript>();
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

		if (InputManager.GetMouseButtonUp(0))
		{
			if (isPressed)
			{
				// The toggle happens on release, even if the pointer has since left the checkbox.
				IsChecked = !IsChecked;
				if (string.IsNullOrEmpty(checkChangedMessageName) == false)
				{
					Manager.MessageCall<CheckboxScript>(this, checkChangedMessageName, this);
				}
			}
			isPressed = false;
		}
		if (isInput)
		{
			if (InputManager.GetMouseButtonDown(0))
			{
				isPressed = true;
			}
			if (isPressed)
			{
				checkButton.State = IsChecked ? checkButton.Style.onActive : checkButton.Style.active;
			}
			else
			{
				checkButton.State = IsChecked ? checkButton.Style.onHover : checkButton.Style.hover;
			}
			if (collider)
			{
				isInput = false;
			}
		}
		else
		{
			checkButton.State = IsChecked ? checkButton.Style.onNormal : checkButton.Style.normal;
		}
	}

	private void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _transform)
		{
			isInput = true;
		}
		else
		{
			// Unlike the button, a hit on any other transform clears input at once.
			isInput = false;
		}
	}
}
