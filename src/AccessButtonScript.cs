/*
 * Marks the layout as a button, runs the shared style parse, then takes the first text and image
 * among its children before parsing them.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Layout/Button")]
public class AccessButtonScript : AccessButtonBaseScript
{
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.Button;
		base.Parse(_parent, true);
		textScript = _Transform(false).GetComponentInChildren<AccessTextScript>();
		image = _Transform(false).GetComponentInChildren<AccessImageScript>();
		ParseChildren();
	}
}
