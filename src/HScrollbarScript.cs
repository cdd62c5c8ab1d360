/*
 * Tags the layout as HScrollbar during Parse, reporting a hierarchy error unless its parent is a
 * ScrollView, then parses its children.
 */
using UnityEngine;

[Obvobex.AGUI.Attributes.Group("Layout/Scrollbars/HScrollbar")]
public class HScrollbarScript : LayoutScript
{
    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        if (_parent.type != LayoutType.ScrollView)
        {
            HandleHierarchyError(LayoutType.ScrollView);
        }
        
        type = LayoutType.HScrollbar;
        base.Parse (_parent);

        ParseChildren ();
    }
}
