/*
 * Content area of an elastic panel: it must sit under one, sets fill to ALL and parses its
 * children.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;

[Group("Layout/Sliders/Elastic Panel Area")]
public class ElasticPanelAreaScript : LayoutScript
{
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		if (_parent.type != LayoutType.ElasticPanel)
		{
			HandleHierarchyError(LayoutType.ElasticPanel);
		}
		type = LayoutType.ElasticPanelArea;
		fill = Fill.ALL;
		base.Parse(_parent);

		ParseChildren();
	}
}
