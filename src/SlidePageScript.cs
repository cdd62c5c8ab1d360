/*
 * Places one page inside a slide panel area. The page is sized against the slide panel itself,
 * then attached under the area and shifted by whole panel sizes according to its page indices.
 */
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;

[Group("Layout/Sliders/Slide Page")]
public class SlidePageScript : LayoutScript
{
	
	public int posX;
	public int posY;
	
	
	public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        if( _parent.type != LayoutType.SlidePanelArea ) {
			HandleHierarchyError(LayoutType.SlidePanelArea);
		}
		
		// The parent is the area, so its parent is taken as the slide panel.
		SlidePanelScript slidePanel = (SlidePanelScript)_parent.parent;
		
		type = LayoutType.SlidePage;
		
		base.Parse(slidePanel, false);
		
		ParentTo(_parent);
		
		// For example, posX 2 on a 400-wide panel shifts the page 800 along x.
		rect.x += posX * slidePanel.rect.width;
		rect.y += posY * slidePanel.rect.height;
		
		ParseChildren();
    }
}
