/*
 * Vertical scrollbar button that tags itself VScrollbarDButton, then parses through the button
 * base and its children.
 */
using Obvobex.AGUI.Attributes;

[Group("Layout/Scrollbars/VScrollbar DButton")]
public class VScrollbarDButtonScript : ButtonBaseScript
{
	public override void Parse( LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.VScrollbarDButton;
		base.Parse( _parent, true);
		
		ParseChildren();
	}
}
