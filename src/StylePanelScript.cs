/*
 * Parses a style panel and takes as its textScript the first direct child that has a TextScript.
 * If no child has one, the field ends null; with no children it keeps its previous value.
 */
using UnityEngine;
using Obvobex.AGUI;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;

public class StylePanelScript : StyleScript
{
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
        type = LayoutType.StylePanel;

        base.Parse(_parent);

        foreach (Transform styleChild in transform)
        {
            textScript = styleChild.GetComponent<TextScript>();
            if (textScript != null)
            {
                break;
            }
        }

        ParseChildren();
    }
}
