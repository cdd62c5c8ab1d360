/*
 * Places one page of a slide panel on a grid of panel-sized cells. The page is laid out against
 * the slide panel itself, then parented to the panel area and shifted by posX and posY whole panel
 * sizes. For example, posX 2 on a panel 320 wide adds 640 to rect.x.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Layout/Sliders/Slide Page")]
public class AccessSlidePageScript : AccessLayoutScript {

	public int posX = 0;
	public int posY = 0;
	
    public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
        if (_parent.type != AccessLayoutType.SlidePanelArea) {
            HandleHierarchyError(AccessLayoutType.SlidePanelArea);
        }
		
		AccessSlidePanelScript slidePanel = (AccessSlidePanelScript)_parent.parent;
		
		type = AccessLayoutType.SlidePage;
        base.Parse(slidePanel, false);
		
		ParentTo(_parent);
		
		rect.x += posX * slidePanel.rect.width;
		rect.y += posY * slidePanel.rect.height;
		
		ParseChildren();
		
    }
}
