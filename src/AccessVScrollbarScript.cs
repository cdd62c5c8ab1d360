/*
 * Layout node for a scroll view's vertical scrollbar: reports a hierarchy error unless its parent
 * is a scroll view, then parses itself and its children.
 */
using UnityEngine;
using ACCESS.Message;

[ACCESS.Attributes.Group("Layout/Scrollbars/VScrollbar")] 
public class AccessVScrollbarScript : AccessLayoutScript {
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)  {
		if (_parent.type != AccessLayoutType.ScrollView) {
			HandleHierarchyError(AccessLayoutType.ScrollView);
		}
		
		type = AccessLayoutType.VScrollbar;
		base.Parse(_parent, true);
		
		ParseChildren();
	}
}
