/*
 * Sizes the area that holds the slide pages. It covers the slide panel's page grid from posXMin to
 * posXMax and from posYMin to posYMax, one panel size per step. For example, posXMin -1 and
 * posXMax 1 on a panel 320 wide give x = panel.x - 320 and width 960.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Layout/Sliders/Slide Panel Area")]
public class AccessSlidePanelAreaScript : AccessLayoutScript {

    public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
        if (_parent.type != AccessLayoutType.SlidePanel) {
            HandleHierarchyError(AccessLayoutType.SlidePanel);
        }
		
		AccessSlidePanelScript slidePanel = (AccessSlidePanelScript)_parent;
		
		type = AccessLayoutType.SlidePanelArea;
        base.Parse(_parent);
		
		// These values replace whatever base.Parse computed, so the area tracks the grid bounds
		// rather than its own settings.
		rect.x = slidePanel.rect.x + slidePanel.posXMin * slidePanel.rect.width;
		rect.y = slidePanel.rect.y + slidePanel.posYMin * slidePanel.rect.height;
		rect.width = (slidePanel.posXMax - slidePanel.posXMin + 1) * slidePanel.rect.width;
		rect.height = (slidePanel.posYMax - slidePanel.posYMin + 1) * slidePanel.rect.height;
		
		ParseChildren();
		
    }
}
