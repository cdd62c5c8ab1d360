/*
 * The Obvobex.AGUI twin of AccessVScrollbarScript: the vertical bar of a scroll view, laid out in
 * the view and parsing its parts below it.
 */
using UnityEngine;

[Obvobex.AGUI.Attributes.Group("Layout/Scrollbars/VScrollbar")]
public class VScrollbarScript : LayoutScript
{
    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        if (_parent.type != LayoutType.ScrollView)
        {
            HandleHierarchyError(LayoutType.ScrollView);
        }

        type = LayoutType.VScrollbar;
        base.Parse (_parent);

        ParseChildren ();
    }
}
