/*
 * Visual part of a checkbox: it must sit under a checkbox, starts with the checkbox's checked
 * state and takes its label from the checkbox's children.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;
[Group("Layout/Checkbox")]
public class CheckButtonScript : StyleScript
{
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		if (_parent.type != LayoutType.Checkbox)
		{
			HandleHierarchyError(LayoutType.Checkbox);
		}
		type = LayoutType.CheckButton;
		base.Parse(_parent);

		isOn = ((CheckboxScript)_parent).IsChecked;

		textScript = _parent.transform.GetComponentInChildren<TextScript>();

		ParseChildren();
	}
}
