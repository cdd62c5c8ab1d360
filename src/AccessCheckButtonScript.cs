/*
 * Check mark part of a checkbox. It must sit under a checkbox, copies that checkbox's checked
 * state into isOn, and takes the first AccessTextScript found under the checkbox.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Layout/Checkbox")]
public class AccessCheckButtonScript : AccessStyleScript
{
	#region VIRTUAL_FUNCTIONS
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		// Check hierarchy
		if (_parent.type != AccessLayoutType.Checkbox) { HandleHierarchyError(AccessLayoutType.Checkbox); }

		type = AccessLayoutType.CheckButton;
		base.Parse(_parent, true);

		// Update check status
		isOn = ((AccessCheckboxScript)_parent).IsChecked;

		textScript = _parent._Transform().GetComponentInChildren<AccessTextScript>();

		ParseChildren();
	}
	#endregion
}
