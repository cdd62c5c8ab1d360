/*
 * Lays out a table element by collecting its child column and row scripts, renumbering them, and
 * parsing them against this table in two passes. Columns and rows read and add to the table's
 * internal fields, such as accumulated row height, spacing, column width, the previous row and the
 * row index. After the first row pass, a table with an empty rect briefly takes its size from
 * those totals. Otherwise a vertical scale factor is stored, and a second row pass with isReparse
 * set can read it.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Attributes;
using ACCESS.Message;

[Group("Layout/Table/Table")]
public class AccessTableScript : AccessStyleScript
{
	public float rowHeight;
	public Units rowHeightUnits;
	public float colWidth;
	public Units colWidthUnits;
	public float rowSpacing;
	public Units rowSpacingUnits;
	public float colSpacing;
	public Units colSpacingUnits;
	[HideInInspector] public bool isEditorUnfoldTable = false;

	/// <summary>
	/// In PERCENTS mode the stored value is a percent of the table's rect height: rowHeight 25 with
	/// rect.height 400 gives 100. The setter stores the raw number and does no unit conversion.
	/// </summary>
	public float RowHeight
	{
		get
		{
			if (rowHeightUnits == Units.PIXELS)
				return rowHeight;
			return rowHeight / 100 * rect.height;
		}
		set
		{
			rowHeight = value;
		}
	}
	/// <summary>
	/// Same scheme as RowHeight, but percents are taken of rect.width. The spacing properties below
	/// follow the matching axis.
	/// </summary>
	public float ColWidth
	{
		get
		{
			if (colWidthUnits == Units.PIXELS)
				return colWidth;
			return colWidth / 100 * rect.width;
		}
		set
		{
			colWidth = value;
		}
	}
	public float RowSpacing
	{
		get
		{
			if (rowSpacingUnits == Units.PIXELS)
				return rowSpacing;
			return rowSpacing / 100 * rect.height;
		}
		set
		{
			rowSpacing = value;
		}
	}
	public float ColSpacing
	{
		get
		{
			if (colSpacingUnits == Units.PIXELS)
				return colSpacing;
			return colSpacing / 100 * rect.width;
		}
		set
		{
			colSpacing = value;
		}
	}

	/// <summary>
	/// Shared parse state that the row and column scripts write while they parse; Parse resets it
	/// on every run.
	/// </summary>
	internal List<AccessColumnScript> cols = new List<AccessColumnScript>();
	internal List<AccessRowScript> rows = new List<AccessRowScript>();
	internal float scaleY = 1;
	internal float rowsHeight, totalSpacingY;
	internal float colsWidth;
	internal int rowIndex;
	internal AccessRowScript prevRow;
	internal bool isReparse;
	
	private void ParseRows()
	{
		foreach (AccessRowScript row in rows)
		{
			row.guiScript = guiScript;
			row.Parse(this);
		}
	}
	private void ParseColumns()
	{
		foreach (AccessColumnScript col in cols)
		{
			col.guiScript = guiScript;
			col.Parse(this);
		}
	}
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.Table;
		base.Parse(_parent);

		List<AccessColumnScript> explicitCols = new List<AccessColumnScript>();
		List<AccessColumnScript> defaultCols = new List<AccessColumnScript>();
		List<AccessRowScript> explicitRows = new List<AccessRowScript>();
		List<AccessRowScript> defaultRows = new List<AccessRowScript>();
		foreach (Transform child in _Transform())
		{
			AccessColumnScript col = child.GetComponent<AccessColumnScript>();
			if (col != null)
			{
				// A child whose name ends in a digit counts as explicitly numbered and is ordered
				// ahead of unnumbered children.
				if (AccessStringUtil.IsDigit(col.name[col.name.Length - 1]))
					explicitCols.Add(col);
				else
					defaultCols.Add(col);
			}

			AccessRowScript row = child.GetComponent<AccessRowScript>();
			if (row != null)
			{
				if (AccessStringUtil.IsDigit(row.name[row.name.Length - 1]))
					explicitRows.Add(row);
				else
					defaultRows.Add(row);
			}
		}
		for (int i = 0; i < explicitCols.Count; i++)
		{
			// Numbers come from hierarchy order, not from the old digits. Children named Column3,
			// Column1 and Column become Column1, Column2 and Column3.
			explicitCols[i].name = "Column" + (i + 1);
		}
		for (int i = 0; i < defaultCols.Count; i++)
		{
			defaultCols[i].name = "Column" + (explicitCols.Count + i + 1);
		}
		cols.Clear();
		cols.AddRange(explicitCols);
		cols.AddRange(defaultCols);

		for (int i = 0; i < explicitRows.Count; i++)
		{
			explicitRows[i].name = "Row" + (i + 1);
		}
		for (int i = 0; i < defaultRows.Count; i++)
		{
			defaultRows[i].name = "Row" + (explicitRows.Count + i + 1);
		}
		rows.Clear();
		rows.AddRange(explicitRows);
		rows.AddRange(defaultRows);

		// These accumulators must be zeroed before the column and row passes add to them, or
		// totals from an earlier Parse would carry over.
		scaleY = 1;
		rowsHeight = 0;
		totalSpacingY = 0;
		colsWidth = 0;
		rowIndex = 0;
		prevRow = null;

		if (height == 0 && !IsFillY && rowHeightUnits == Units.PERCENTS)
			Debug.LogWarning("Percent row height is only supported for tables of fixed height : " + GetHierarchyPath());
		if (width == 0 && !IsFillX && colWidthUnits == Units.PERCENTS)
			Debug.LogWarning("Percent column width is only supported for tables of fixed width : " + GetHierarchyPath());

		isReparse = false;
		children.Clear();
		ParseColumns();
		ParseRows();
		// The spacing below the last row is added once, after all rows, and counts in both the
		// total height and the total spacing.
		if (prevRow != null)
		{
			float spacingBottom = AccessRowScript.GetSpacingBottom(this, prevRow);
			rowsHeight += spacingBottom;
			totalSpacingY += spacingBottom;
		}
		bool isWidthSet = false;
		bool isHeightSet = false;
		// An empty rect adopts the measured size for the second base.Parse. Width and height are
		// set back to 0 at the end so the next Parse measures again.
		if (rect.width == 0)
		{
			isWidthSet = true;
			width = colsWidth;
		}
		if (rect.height == 0)
		{
			isHeightSet = true;
			height = rowsHeight;
		}
		base.Parse(_parent);
		// Only the non-spacing part is scaled. With rect.height 300, rowsHeight 400 and
		// totalSpacingY 100, scaleY is (300-100)/(400-100), about 0.667.
		if (!isHeightSet && rowsHeight > totalSpacingY 
			&& rowsHeight > rect.height)
			scaleY = (rect.height - totalSpacingY) / (rowsHeight - totalSpacingY);
		// The second pass rebuilds rowsHeight from scratch, now with scaleY available.
		rowsHeight = 0;
		prevRow = null;

		isReparse = true;
		ParseRows();

		if (isWidthSet)
			width = 0;
		if (isHeightSet)
			height = 0;
	}
}
