/*
 * Tags the layout as HScrollbarRButton during Parse, then parses its children.
 */
using UnityEngine;

[Obvobex.AGUI.Attributes.Group("Layout/Scrollbars/HScrollbar RButton")]
public class HScrollbarRButtonScript : ButtonBaseScript
{
    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        type = LayoutType.HScrollbarRButton;
        base.Parse (_parent);
        
        ParseChildren ();
    }
}
