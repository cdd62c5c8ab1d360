/*
 * Table column that holds width and spacing settings read by the cells of that column. Parse
 * checks that it sits under a table and, for a table with no fixed width, warns about percent
 * values but leaves their units as they are.
 */
using UnityEngine;
using ACCESS.Message;
using ACCESS.Attributes;

[Group("Layout/Table/Column")]
public class AccessColumnScript : AccessLayoutScript
{
	#region VIRTUAL_FUNCTIONS
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		AccessTableScript table;

		// Check hierarchy
		if (_parent.type != AccessLayoutType.Table) { HandleHierarchyError(AccessLayoutType.Table); }

		table = (AccessTableScript)_parent;

		if (table.width == 0 && !table.IsFillX)
		{
			if (spacingUnits == Units.PERCENTS || spacingLeftUnits == Units.PERCENTS || spacingRightUnits == Units.PERCENTS)
			{
				Debug.LogWarning("Spacing in percents is only supported for columns of tables of fixed width : " + GetHierarchyPath());
			}
		}

		if (table.width == 0 && !table.IsFillX && widthUnits == Units.PERCENTS)
		{
			Debug.LogWarning("Percent width is only supported for columns of tables of fixed width : " + GetHierarchyPath());
		}


		type = AccessLayoutType.Column;
		base.Parse(_parent, true);
	}

	#endregion
}
