/*
 * Declares a table column, which must sit under a table; cells read its width and spacing. Outside
 * Fit Content mode, percent spacing only triggers a warning here, and the units stay as they are.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;

[Group("Layout/Table/Column")]
public class ColumnScript : LayoutScript
{
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		if (_parent.type != LayoutType.Table)
		{
			HandleHierarchyError(LayoutType.Table);
		}

		TableScript table = (TableScript)_parent;

		if (table.fitContent == false)
		{
			if (spacingUnits == Units.PERCENTS || spacingLeftUnits == Units.PERCENTS || spacingRightUnits == Units.PERCENTS)
			{
				Debug.LogWarning("Spacing in percents is only supported for columns of tables in Fit Content mode : " + GetHierarchyPath());
			}

		}

		type = LayoutType.Column;
		base.Parse(_parent);
	}
}
