/*
 * Lays out a table from its ColumnScript and RowScript children, renaming them to consecutive
 * Column1.. and Row1.. names and parsing them in two passes. colsWidth, rowsHeight and
 * totalSpacingY start at zero and are read back after the first pass. If the table has no width or
 * height of its own, those sums stand in temporarily so the base layout gets a size. The second
 * pass reparses the rows with isReparse set and with scaleY chosen so that rows plus spacing fill
 * a fixed table height. The size properties convert percent values into pixels against the table
 * rect.
 */
#region Using Directives
using System.Collections.Generic;

using UnityEngine;	
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Resource;
using Obvobex.AGUI.Attributes;
#endregion


[Group("Layout/Table/Table")]
public class TableScript : StyleScript
{
	#region Fields
	/// <summary>
	/// When false, percent row heights or column widths only produce a warning.
	/// </summary>
	public bool fitContent;

	public float rowHeight;
	public Units rowHeightUnits;
	public float colWidth;
	public Units colWidthUnits;

	public float rowSpacing;
	public Units rowSpacingUnits;
	public float colSpacing;
	public Units colSpacingUnits;

	[HideInInspector]
	public bool isEditorUnfoldTable;

	/// <summary>
	/// Children whose names end in a digit come first, in child order, followed by the rest.
	/// </summary>
	internal List<ColumnScript> cols = new List<ColumnScript>();
	internal List<RowScript> rows = new List<RowScript>();
	/// <summary>
	/// Stays 1 unless the table has a fixed height; see the computation in Parse.
	/// </summary>
	internal float scaleY = 1f;

	internal float rowsHeight;
	internal float totalSpacingY;
	internal float colsWidth;
	/// <summary>
	/// rowIndex and prevRow track position while rows parse; prevRow ends up as the last row.
	/// </summary>
	internal int rowIndex;
	internal RowScript prevRow;

	/// <summary>
	/// False during the first row pass and true during the second, so rows can tell the passes
	/// apart.
	/// </summary>
	internal bool isReparse = false;
	#endregion


	#region MonoBehaviour functions Section	
	#endregion


	#region Methods Section
	#region PRIVATE

	private void ParseRows()
	{
		foreach (RowScript row in rows)
		{
			row.guiScript = guiScript;
			row.Parse(this);
		}
	}

	private void ParseColumns()
	{
		foreach (ColumnScript col in cols)
		{
			col.guiScript = guiScript;
			col.Parse(this);
		}
	}
	#endregion

	#region PUBLIC
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.Table;
		base.Parse(_parent, true);

		List<ColumnScript> regular = new List<ColumnScript>();
		List<ColumnScript> another = new List<ColumnScript>();

		List<RowScript> regularRow = new List<RowScript>();
		List<RowScript> anotherRow = new List<RowScript>();


		//looking for children
		foreach (Transform child in _transform)
		{
			ColumnScript col = child.GetComponent<ColumnScript>();
			if (col != null)
			{
				// Children "Column3", "Header", "Column1" are renamed Column1, Column3, Column2
				// respectively: digit-ending names are numbered first in child order, then the
				// others.
				if (StringUtil.IsDigit(col.name[col.name.Length - 1]))
				{
					regular.Add(col);
				}
				else
				{
					another.Add(col);
				}
			}

			RowScript row = child.GetComponent<RowScript>();
			if (row != null)
			{
				if (StringUtil.IsDigit(row.name[row.name.Length - 1]))
				{
					regularRow.Add(row);
				}
				else
				{
					anotherRow.Add(row);
				}
			}
		}

		//reorder by name in order
		for (int i = 0; i < regular.Count; i++)
		{
			regular[i].name = "Column" + (i + 1);
		}

		for (int i = 0; i < another.Count; i++)
		{
			another[i].name = "Column" + (regular.Count + i + 1);
		}

		cols.Clear();
		cols.AddRange(regular);
		cols.AddRange(another);

		//the same for rows
		for (int i = 0; i < regularRow.Count; i++)
		{
			regularRow[i].name = "Row" + (i + 1);
		}

		for (int i = 0; i < anotherRow.Count; i++)
		{
			anotherRow[i].name = "Row" + (regularRow.Count + i + 1);
		}

		rows.Clear();
		rows.AddRange(regularRow);
		rows.AddRange(anotherRow);

		//set defaults
		scaleY = 1f;
		rowsHeight = 0f;
		totalSpacingY = 0f;
		colsWidth = 0f;
		rowIndex = 0;
		prevRow = null;

		if (!fitContent)
		{
			if (rowHeightUnits == Units.PERCENTS || colWidthUnits == Units.PERCENTS)
			{
				Debug.LogWarning("Percent values are only supported for elements of tables in Fit Content mode : " + GetHierarchyPath());
			}
		}
			


		isReparse = false;
		children.Clear();

		//parse columns and rows to get correct size of table
		ParseColumns();

		ParseRows();

		// The spacing below the last row counts toward both the total height and the total
		// spacing.
		if (prevRow != null)
		{
			float spacing = RowScript.GetSpacingBottom(this, prevRow);
			rowsHeight += spacing;
			totalSpacingY += spacing;
		}


		//parse it once again
		bool isTempWidth = false;
		bool isTempHeight = false;
		// A zero size means auto. The summed content size is used for base.Parse and reset to zero
		// at the end, so the next Parse still treats it as auto.
		if (rect.width == 0f)
		{
			isTempWidth = true;
			width = colsWidth;
		} 
		if (rect.height == 0f)
		{
			isTempHeight = true;
			height = rowsHeight;
		}

		base.Parse(_parent, true);

		if (!isTempHeight)
		{
			// Only non-spacing height is scaled. With height 300, rowsHeight 250 and spacing 50,
			// scaleY = (300-50)/(250-50) = 1.25. The guard avoids a zero or negative divisor.
			if (rowsHeight > totalSpacingY)
				scaleY = (rect.height - totalSpacingY) / (rowsHeight - totalSpacingY);
		}

		rowsHeight = 0f;
		prevRow = null;
		isReparse = true;
		ParseRows();

		if (isTempWidth)
			width = 0f;
		if (isTempHeight)
			height = 0f;
	}
	#endregion


	#region PUBLIC - Properties
	public float RowHeight
	{
		// Percent values are relative to the table rect, so 25 percent of a 400 px height gives
		// 100. The setter stores the raw value without converting units.
		get { return rowHeightUnits == Units.PIXELS ? rowHeight : rowHeight / 100f * rect.height; }
		set { rowHeight = value; }
	}

	public float ColWidth
	{
		get { return colWidthUnits == Units.PIXELS ? colWidth : colWidth / 100f * rect.width; }
		set { colWidth = value; }
	}

	public float RowSpacing
	{
		get { return rowSpacingUnits == Units.PIXELS ? rowSpacing : rowSpacing / 100f * rect.height; }
		set { rowSpacing = value; }
	}

	public float ColSpacing
	{
		get { return colSpacingUnits == Units.PIXELS ? colSpacing : colSpacing / 100f * rect.width; }
		set { colSpacing = value; }
	}
	#endregion
	#endregion
}
