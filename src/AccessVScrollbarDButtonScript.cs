/*
 * Marks a button as a vertical scrollbar down button, then parses it with the base logic and its
 * children.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Layout/Scrollbars/VScrollbar DButton")]
public class AccessVScrollbarDButtonScript : AccessButtonBaseScript
{
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.VScrollbarDButton;
		
		base.Parse(_parent, true);
		
		ParseChildren();
	}
}
