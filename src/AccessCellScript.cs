/*
 * Lays out one table cell inside a row. Parse resolves the cell's left gap and width to pixels
 * from cell, column and table settings, runs the base layout, then advances the row's running
 * state (cellsWidth, totalSpacingX, colIndex, prevCell) so the next cell starts after this one.
 * The spacing helpers fall back from cell to column to table values. The configured left spacing
 * and width are put back before the children are parsed.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Message;
using ACCESS.Attributes;

[Group("Layout/Table/Cell")]
public class AccessCellScript : AccessLayoutScript
{
	/// <summary>
	/// Number of table columns this cell covers; when the cell has no width of its own, Parse adds
	/// up the widths of that many columns and the gaps between them.
	/// </summary>
	public int colSpan = 1;
	
	#region STATIC FUNCTIONS
	/// <summary>
	/// Falls back in order: the cell's SpacingRight, then the column's if colIndex is inside cols,
	/// then table.ColSpacing. A zero at any level counts as unset, and a null cell skips the first
	/// level.
	/// </summary>
	internal static float GetSpacingRight(AccessTableScript table, List<AccessColumnScript> cols, int colIndex, AccessCellScript cell)
	{
		float spacingRight = 0;
		if (cell != null) spacingRight = cell.SpacingRight;
		if (spacingRight == 0 && cols.Count > colIndex) spacingRight = cols[colIndex].SpacingRight;
		if (spacingRight == 0) spacingRight = table.ColSpacing;

		return spacingRight;
	}

	/// <summary>
	/// Same fallback as the right gap, then for any column after the first it takes the larger of
	/// this left gap and the previous column's right gap. Example: left 4 and previous right 10
	/// give 10.
	/// </summary>
	internal static float GetSpacingLeft(AccessTableScript table, List<AccessColumnScript> cols, int colIndex, AccessCellScript cell, AccessCellScript prevCell)
	{
		float spacingLeft = 0;
		if (cell != null) spacingLeft = cell.SpacingLeft;
		if (spacingLeft == 0 && cols.Count > colIndex) spacingLeft = cols[colIndex].SpacingLeft;
		if (spacingLeft == 0) spacingLeft = table.ColSpacing;
		if (colIndex > 0)
		{
			float prevSpacingRight;
			prevSpacingRight = GetSpacingRight(table, cols, colIndex - 1, prevCell);
			if (prevSpacingRight > spacingLeft) spacingLeft = prevSpacingRight;
		}

		return spacingLeft;
	}
	#endregion

	#region VIRTUAL_FUNCTIONS
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		// Check hierarchy
		if (_parent.type != AccessLayoutType.Row) { HandleHierarchyError(AccessLayoutType.Row); }

		// Parent to the parent
		ParentTo(_parent);

		AccessTableScript table;
		AccessRowScript row;

		float backupSpacingLeft;
		Units backupSpacingLeftUnits;
		float backupWidth;
		Units backupWidthUnits;

		// These casts rely on the row-in-table hierarchy checked above.
		table = (AccessTableScript)_parent.parent;
		row = (AccessRowScript)_parent;

		// Backup
		backupSpacingLeft = this.spacingLeft;
		backupSpacingLeftUnits = this.spacingLeftUnits;

		// A table with no width and no horizontal fill has no size to take percentages of, so
		// percent spacing is switched to pixels.
		if (table.width == 0 && !table.IsFillX)
		{
			if (spacingUnits == Units.PERCENTS || spacingLeftUnits == Units.PERCENTS || spacingRightUnits == Units.PERCENTS)
			{
				spacingUnits = spacingLeftUnits = spacingRightUnits = Units.PIXELS;
				Debug.LogWarning("Spacing in percents is only supported for cells of tables of fixed width : " + GetHierarchyPath());
			}
		}

		// Get real spacing left amount
		spacingLeft = GetSpacingLeft(table, table.cols, row.colIndex, this, row.prevCell);
		// The value computed just above is already in pixels and includes the gap shared with the
		// previous cell.
		spacingLeftUnits = Units.PIXELS;

		backupWidth = this.width;
		backupWidthUnits = this.widthUnits;

		if (table.width == 0 && !table.IsFillX && widthUnits == Units.PERCENTS)
		{
			widthUnits = Units.PIXELS;
			Debug.LogWarning("Percent width is only supported for cells of tables of fixed width : " + GetHierarchyPath());
		}

		width = Width;
		widthUnits = Units.PIXELS;

		// Colspan
		if (width == 0)
		{
			int iCol;
			float colWidth;

			for (iCol = 0; iCol < colSpan; ++iCol)
			{
				colWidth = 0;
				if (table.cols.Count > row.colIndex + iCol)
				{
					colWidth = table.cols[row.colIndex + iCol].Width;
				}
				if (colWidth == 0) colWidth = table.ColWidth;
				width += colWidth;
				// Example: colSpan 2, column widths 100 and 80, gap 6 gives 186. When iCol is 1,
				// the previous cell is this cell. For later columns the previous cell is null, so
				// only the column and table values apply.
				if (iCol > 0) width += GetSpacingLeft(table, table.cols, row.colIndex + iCol, null, iCol == 1 ? this : null);
			}
		}

		// The row's horizontal scale applies after spanned widths are summed.
		width *= row.scaleX;
		fill = Fill.Y;

		type = AccessLayoutType.Cell;
		base.Parse(_parent, true);

		// Offsets by the width of the cells already placed, so cells sit side by side.
		rect.x += row.cellsWidth;

		// Advances the row past this cell. colIndex moves by colSpan, so the next cell reads the
		// first column after the span.
		row.cellsWidth += SpacingLeft + PaddingLeft + rect.width + PaddingRight;
		row.totalSpacingX += SpacingLeft;
		row.colIndex += colSpan;
		row.prevCell = this;

		// Restore
		spacingLeft = backupSpacingLeft;
		spacingLeftUnits = backupSpacingLeftUnits;
		width = backupWidth;
		widthUnits = backupWidthUnits;

		ParseChildren();
	}
	#endregion
}
