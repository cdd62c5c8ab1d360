/*
 * Lays out one row of a table. Parse turns the row's top spacing and height into pixels against
 * the owning table, moves the row below the rows already parsed, and then parses its cells. The
 * table holds running state that consecutive rows read and advance: rowIndex, prevRow, rowsHeight,
 * totalSpacingY and colsWidth. Rows must therefore be parsed in order. On a table reparse, the
 * widths measured on the previous pass set a horizontal shrink factor, scaleX.
 */
using UnityEngine;
using System.Collections.Generic;

[ACCESS.Attributes.Group("Layout/Table/Row")]
public class AccessRowScript : AccessLayoutScript {

	/// <summary>
	/// Ordered with digit-suffixed cells first, then the rest. It is rebuilt only when the table is
	/// not reparsing.
	/// </summary>
	internal List<AccessCellScript> cells = new List<AccessCellScript>();
	
	/// <summary>
	/// Reset just before the cells are parsed, then finished after them with the trailing cell
	/// spacing and the row's side padding.
	/// </summary>
	internal float cellsWidth;
	internal float totalSpacingX;
	internal float scaleX = 1;
	
	internal int colIndex = 0;
	internal AccessCellScript prevCell = null;
	
	/// <summary>
	/// Falls back to table.RowSpacing when the row is null or its own bottom spacing is zero.
	/// </summary>
	internal static float GetSpacingBottom(AccessTableScript table, AccessRowScript row) {
		float res = 0;
		if (row != null) {
			res = row.SpacingBottom;
		}
		if (res == 0) {
			res = table.RowSpacing;
		}
		return res;
	}
	/// <summary>
	/// The larger of this row's top spacing and the previous row's bottom spacing wins, so the gaps
	/// collapse rather than add: top 4 and previous bottom 10 give 10.
	/// </summary>
	internal static float GetSpacingTop(AccessTableScript table, AccessRowScript row, AccessRowScript prevRow) {
		float res = 0;
		if (row != null) {
			res = row.SpacingTop;
		}
		if (res == 0) {
			res = table.RowSpacing;
		}
		if (prevRow != null) {
			float prevSpacingBot = GetSpacingBottom(table, prevRow);
			if (prevSpacingBot > res) {
				res = prevSpacingBot;
			}
		}
		return res;
	}
    private void ParseCells() {
		foreach (AccessCellScript cell in cells) {
			cell.guiScript = guiScript;
			cell.Parse(this, true);
		}
    }
    public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
        if (_parent.type != AccessLayoutType.Table) {
            HandleHierarchyError(AccessLayoutType.Table);
        }
		ParentTo(_parent);

		AccessTableScript table = (AccessTableScript)_parent;
		
		// These fields are overwritten with pixel values for base.Parse and restored after layout,
		// so the next parse sees the user's settings again.
		float spacingTopOld = spacingTop;
		Units spacingTopUnitsOld = spacingTopUnits;
		// A table with no fixed height and no Y fill gives percents nothing to measure against, so
		// the top units are forced to pixels.
		if (table.height == 0 && !table.IsFillY) {
			if (spacingUnits == Units.PERCENTS || spacingTopUnits == Units.PERCENTS || spacingBottomUnits == Units.PERCENTS) {
				spacingTopUnits = Units.PIXELS;
				Debug.LogWarning("Spacing in percents is only supported for rows of tables of fixed height : " + GetHierarchyPath());
			}
		}
		spacingTop = GetSpacingTop(table, this, table.prevRow);
		spacingTopUnits = Units.PIXELS;
		
		float heightOld = height;
		Units heightUnitsOld = heightUnits;
		if (table.height == 0 && !table.IsFillY && heightUnits == Units.PERCENTS) {
			heightUnits = Units.PIXELS;
			Debug.LogWarning("Percent height is only supported for rows of tables of fixed height : " + GetHierarchyPath());
		}
		// A resolved height of zero falls back to the table's row height, and the result is then
		// scaled by the table's vertical scale.
		height = Height;
		heightUnits = Units.PIXELS;
		if (height == 0) {
			height = table.RowHeight;
		}
		if (table.scaleY != 1) {
			height *= table.scaleY;
		}
		
		fill = Fill.X;
		
		type = AccessLayoutType.Row;
		base.Parse(_parent);
		
		// Stacks the row under every row already parsed in this table pass.
		rect.y -= table.rowsHeight;
		
		if (!table.isReparse) {
			
			List<AccessCellScript> cells = new List<AccessCellScript>();
			List<AccessCellScript> unnamedCells = new List<AccessCellScript>();
			
			foreach (Transform child in 	_Transform()) {
				AccessCellScript cell = child.GetComponent<AccessCellScript>();
				if (cell != null) {
					// Cells whose names end in a digit keep their relative order ahead of the
					// others. All are then renamed by row and column by string concatenation: row
					// 3, column 2 gives "Cell32", and row 1, column 12 gives "Cell112".
					if (AccessStringUtil.IsDigit(cell.name[cell.name.Length - 1])) {
						cells.Add(cell);
					} else {
						unnamedCells.Add(cell);
					}
				}
			}
			
			for (int index = 0; index < cells.Count; index++) {
				cells[index].name = "Cell" + (table.rowIndex+1).ToString() + (index+1).ToString();
			}
			for (int index = 0; index < unnamedCells.Count; index++) {
				unnamedCells[index].name = "Cell" + (table.rowIndex+1).ToString() + (cells.Count + index+1).ToString();
			}
			
			this.cells.Clear();
			this.cells.AddRange(cells);
			this.cells.AddRange(unnamedCells);
			
		}
		
		// The spacing added here is the value resolved above, before the restore below.
		table.rowsHeight += SpacingTop + PaddingTop + rect.height + PaddingBottom;
		table.totalSpacingY += SpacingTop;
		
		table.rowIndex++;
		table.prevRow = this;
		
		spacingTop = spacingTopOld;
		spacingTopUnits = spacingTopUnitsOld;
		height = heightOld;
		heightUnits = heightUnitsOld;
		
		// Shrinks cells only when the last pass's row was wider than the table. For example, table
		// width 300, cells 400 and spacing 40 give (300-40)/(400-40) ≈ 0.722, and spacing itself
		// is not scaled.
		if (table.isReparse && cellsWidth > totalSpacingX && cellsWidth > table.rect.width) {
			scaleX = (table.rect.width - totalSpacingX) / (cellsWidth - totalSpacingX);
		} else {
			scaleX = 1;
		}
		cellsWidth = 0;
		totalSpacingX = 0;
		
		colIndex = 0;
		prevCell = null;
		// With cells present, the generic children list is cleared and only the collected cells
		// are parsed.
		if (cells.Count > 0) {
			children.Clear();
			ParseCells();
		} else {
			ParseChildren();
		}
		// The last cell's right spacing closes the row. colIndex has already moved past that cell,
		// so colIndex - 1 addresses it.
		if (prevCell != null) {
			float spacing = AccessCellScript.GetSpacingRight(table, table.cols, colIndex - 1, prevCell);
			cellsWidth += spacing;
			totalSpacingX += spacing;
		}
		
		// A row with no cell width takes its own rect width.
		if (cellsWidth == 0) {
			cellsWidth = rect.width;
		}
		
		cellsWidth += PaddingLeft + PaddingRight;
		totalSpacingX += PaddingLeft + PaddingRight;
		
		// The table keeps the widest row seen, padding included.
		table.colsWidth = Mathf.Max(table.colsWidth, cellsWidth);
    }
	
}
