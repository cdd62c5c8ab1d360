/*
 * Tags the layout as HScrollbarLButton during Parse, then parses its children.
 */
using UnityEngine;

[Obvobex.AGUI.Attributes.Group("Layout/Scrollbars/HScrollbar LButton")]
public class HScrollbarLButtonScript : ButtonBaseScript
{
    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        type = LayoutType.HScrollbarLButton;
        base.Parse (_parent);
        
        ParseChildren ();
    }
}
