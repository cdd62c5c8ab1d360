/*
 * Lays out one table cell inside a row. Parse works out the cell's left spacing and pixel width
 * from the cell, its column and the table, places it after the cells already laid out, then moves
 * the row's running width, column index and previous cell forward.
 */
using System.Collections.Generic;
using UnityEngine;
using Obvobex.AGUI.Attributes;

[Group("Layout/Table/Cell")]
public class CellScript : LayoutScript
{
	public int colSpan = 1;

	/// <summary>
	/// Zero means unset, so the cell's own value wins, then its column's, then the table's
	/// ColSpacing.
	/// </summary>
	internal static float GetSpacingRight(TableScript table, List<ColumnScript> cols, int colIndex, CellScript cell)
	{
		float spacing = 0;
		if (cell != null)
			spacing = cell.SpacingRight;

		if (spacing == 0 && cols.Count > colIndex)
			spacing = cols[colIndex].SpacingRight;

		if (spacing == 0)
			spacing = table.ColSpacing;

		return spacing;
	}

	internal static float GetSpacingLeft(TableScript table, List<ColumnScript> cols, int colIndex, CellScript cell, CellScript prevCell)
	{
		float spacing = 0;
		if (cell != null)
			spacing = cell.SpacingLeft;

		if (spacing == 0 && cols.Count > colIndex)
			spacing = cols[colIndex].SpacingLeft;

		if (spacing == 0)
			spacing = table.ColSpacing;

		// Adjacent gaps are not added together; the larger of this left spacing and the previous
		// column's right spacing is used. Example: left 4, previous right falls back to ColSpacing
		// 6, so the result is 6.
		if (colIndex > 0)
		{
			float rightSpacing = GetSpacingRight(table, cols, colIndex - 1, prevCell);
			if (rightSpacing > spacing)
				spacing = rightSpacing;
		}

		return spacing;
	}

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		if (_parent.type != LayoutType.Row)
		{
			HandleHierarchyError(LayoutType.Row);
		}
		ParentTo(_parent);

		TableScript table = (TableScript)_parent.parent;
		RowScript row = (RowScript)_parent;

		// Resolved pixel values for left spacing and width are written into the fields only for
		// base.Parse and restored afterwards, so the authored values survive a later parse.
		float saveSpacingLeft = spacingLeft;
		Units saveSpacingLeftUnits = spacingLeftUnits;

		if (table.fitContent == false)
		{
			if (spacingUnits == Units.PERCENTS || spacingLeftUnits == Units.PERCENTS || spacingRightUnits == Units.PERCENTS)
			{
				spacingUnits = spacingLeftUnits = spacingRightUnits = Units.PIXELS;
				Debug.LogWarning("Spacing in percents is only supported for cells of tables in Fit Content mode : " + GetHierarchyPath());
			}
		}

		spacingLeft = GetSpacingLeft(table, table.cols, row.colIndex, this, row.prevCell);
		spacingLeftUnits = Units.PIXELS;

		float saveWidth = width;
		Units saveWidthUnits = widthUnits;
		if (widthUnits == Units.PERCENTS && !table.fitContent)
		{
			widthUnits = Units.PIXELS;
			Debug.LogWarning("Percent width is only supported for cells of tables in Fit Content mode : " + GetHierarchyPath());
		}

		width = Width;
		widthUnits = Units.PIXELS;
		if (width == 0)
		{
			// Example: colSpan 2, column widths 0 and 50, ColWidth 30: width is 30 + 50 plus the
			// gap between the two columns.
			for (int i = 0; i < colSpan; i++)
			{
				float colWidth = 0;
				if (table.cols.Count > row.colIndex + i)
				{
					colWidth = table.cols[row.colIndex + i].Width;
				}
				if (colWidth == 0)
				{
					colWidth = table.ColWidth;
				}
				width += colWidth;
				if (i > 0)
				{
					// For the first inner gap the left neighbour is this cell itself, so its own
					// right spacing takes part in the maximum.
					width += GetSpacingLeft(table, table.cols, row.colIndex + i, null, i == 1 ? this : null);
				}
			}
		}

		width *= row.scaleX;

		fill = Fill.Y;
		type = LayoutType.Cell;
		base.Parse(_parent);
		// cellsWidth holds the earlier cells' spacing, padding and width, so cells are placed left
		// to right in parse order.
		rect.x += row.cellsWidth;
		row.cellsWidth += SpacingLeft + PaddingLeft + rect.width + PaddingRight;
		row.totalSpacingX += SpacingLeft;
		row.colIndex += colSpan;
		row.prevCell = this;

		spacingLeft = saveSpacingLeft;
		spacingLeftUnits = saveSpacingLeftUnits;
		width = saveWidth;
		widthUnits = saveWidthUnits;

		ParseChildren();
	}
}
