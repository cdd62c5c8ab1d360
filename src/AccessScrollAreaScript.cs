/*
 * Sizes the content area of a scroll panel. After its own layout and its children's, it can take
 * its size from its single child, either a text or a layout, plus that child's padding. The y
 * position is then recomputed so that rect.y + rect.height lines up with parent.rect.y +
 * parent.rect.height.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Layout/Sliders/Scroll Area")]
public class AccessScrollAreaScript : AccessLayoutScript {

	public bool isSizeFromContent = false;
	
	[HideInInspector] public bool isEditorUnfoldScrollArea;
	
    public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
        if (_parent.type != AccessLayoutType.ScrollPanel) {
            HandleHierarchyError(AccessLayoutType.ScrollPanel);
        }
		
		type = AccessLayoutType.ScrollArea;
        base.Parse(_parent);
		
		ParseChildren();
		
		if (isSizeFromContent) {
			// Content sizing needs exactly one child. With any other count, only a warning is
			// logged and the parsed size stays.
			if (_Transform().childCount == 1) {
				AccessTextScript text = (AccessTextScript)_Transform().GetChild(0).GetComponent<AccessTextScript>();
				if (text != null) {
					// Text dimensions are computed first so that TextSize reflects the current
					// text.
					text.CalcTextDimensions();
					rect.width = text.TextSize.x + text.PaddingLeft + text.PaddingRight;
					rect.height = text.TextSize.y + text.PaddingTop + text.PaddingBottom;
					rect.y = parent.rect.y + parent.rect.height - rect.height;
				} else {
					AccessLayoutScript layout = (AccessLayoutScript)_Transform().GetChild(0).GetComponent<AccessLayoutScript>();
					rect.width = layout.rect.width + layout.PaddingLeft + layout.PaddingRight;
					rect.height = layout.rect.height + layout.PaddingTop + layout.PaddingBottom;
					rect.y = parent.rect.y + parent.rect.height - rect.height;
				}
			} else {
				Debug.LogWarning("Size from content option requires exactly one child layout to get the size from : " + GetHierarchyPath());
			}
		}
		
    }
}
