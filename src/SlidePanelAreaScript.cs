/*
 * Sizes the area under a slide panel so it spans every page index from the minimum to the maximum.
 * Its origin is shifted by the minimum indices, so page positions line up with the pages' offsets.
 */
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;

[Group("Layout/Sliders/Slide Panel Area")]
public class SlidePanelAreaScript : LayoutScript
{
	
	public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        if( _parent.type != LayoutType.SlidePanel ) {
			HandleHierarchyError(LayoutType.SlidePanel);
		}
		
		SlidePanelScript slidePanel = (SlidePanelScript)_parent;
		
		type = LayoutType.SlidePanelArea;
		
		base.Parse(_parent);
		
		// For example, with posXMin -1, posXMax 1 and a panel 400 wide, x becomes panel.x - 400
		// and the width becomes 3 × 400 = 1200.
		rect.x = slidePanel.rect.x + slidePanel.posXMin * slidePanel.rect.width;
		rect.y = slidePanel.rect.y + slidePanel.posYMin * slidePanel.rect.height;
		
		rect.width = (slidePanel.posXMax - slidePanel.posXMin + 1) * slidePanel.rect.width;
		rect.height = (slidePanel.posYMax - slidePanel.posYMin + 1) * slidePanel.rect.height;
		
		ParseChildren();
    }
}
