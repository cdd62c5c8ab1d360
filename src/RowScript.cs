/*
 * Lays out one table row. It resolves the row's top spacing and height in pixels and stacks the
 * row below those already placed, reading and updating running totals on the parent table. It then
 * names and collects its cells, parses them, and reports its total width back to the table. Rows
 * must be parsed in order, since rowsHeight, rowIndex and prevRow on the table carry each row's
 * result to the next.
 */
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI.Attributes;

[Group("Layout/Table/Row")]
public class RowScript : LayoutScript {
  internal float cellsWidth;
  internal float totalSpacingX;

  internal int colIndex;
  internal CellScript prevCell;

  internal List<CellScript> cells = new List<CellScript>();

  internal float scaleX = 1f;

  internal static float GetSpacingBottom(TableScript table, RowScript row) {
    float spacingBottom = 0;
    if (row != null)
      spacingBottom = row.SpacingBottom;
    if (spacingBottom == 0)
      spacingBottom = table.RowSpacing;

    return spacingBottom;
  }

  /// <summary>
  /// Adjacent spacings collapse rather than add: with a top spacing of 4 and a previous row's
  /// bottom spacing of 10, the gap is 10. A zero value on the row falls back to table.RowSpacing.
  /// </summary>
  internal static float GetSpacingTop(TableScript table, RowScript row, RowScript prevRow) {
    float spacingTop = 0;
    if (row != null)
      spacingTop = row.SpacingTop;
    if (spacingTop == 0)
      spacingTop = table.RowSpacing;

    if (prevRow != null) {
      var prevSpacingBottom = GetSpacingBottom(table, prevRow);
      if (prevSpacingBottom > spacingTop)
        spacingTop = prevSpacingBottom;
    }

    return spacingTop;
  }

  private void ParseCells() {
    foreach (var cell in cells) {
      cell.guiScript = guiScript;
      cell.Parse(this);
    }
  }

  override public void Parse(LayoutScript _parent, bool doParent = true) {
    if (_parent.type != LayoutType.Table)
      HandleHierarchyError(LayoutType.Table);

    ParentTo(_parent);

    // Spacing Top
    var table = (TableScript)_parent;

    // The inspector values are saved here and restored after base.Parse, so the pixel conversion
    // below does not overwrite them across repeated parses.
    var spacingTopStored = spacingTop;
    var spacingTopUnitsStored = spacingTopUnits;

    if (!table.fitContent
        && (spacingUnits == Units.PERCENTS || spacingTopUnits == Units.PERCENTS || spacingBottomUnits == Units.PERCENTS)) {
      spacingTopUnits = Units.PIXELS;
      Debug.LogWarning("Spacing in percents is only supported for rows of tables in Fit Content mode : " + GetHierarchyPath());
    }

    spacingTop = GetSpacingTop(table, this, table.prevRow);
    spacingTopUnits = Units.PIXELS;

    // Height
    var heightStored = height;
    var heightUnitsStored = heightUnits;

    if (heightUnits == Units.PERCENTS && !table.fitContent) {
      heightUnits = Units.PIXELS;
      Debug.LogWarning("Percent height is only supported for rows of tables in Fit Content mode : " + GetHierarchyPath());
    }

    height = Height;
    heightUnits = Units.PIXELS;

    if (height == 0)
      height = table.RowHeight;

    if (table.scaleY != 1)
      height = height * table.scaleY;

    fill = Fill.X;

    type = LayoutType.Row;

    base.Parse(_parent);

    // Moves the row down by the height of all earlier rows.
    rect.y = rect.y - table.rowsHeight;

    if (!table.isReparse) {
      var digitList = new List<CellScript>();
      var otherList = new List<CellScript>();
      foreach (Transform child in transform) {
        var cell = child.GetComponent<CellScript>();
        if (cell != null) {
          // Cells whose names end in a digit come first, keeping their order, then the rest. All
          // are renamed by row and column, so the third cell of the second row becomes Cell23.
          if (StringUtil.IsDigit(cell.name[cell.name.Length - 1]))
            digitList.Add(cell);
          else
            otherList.Add(cell);
        }
      }

      for (int i = 0; i < digitList.Count; i++) {
        digitList[i].name = "Cell" + (table.rowIndex + 1) + (i + 1);
      }
        
      for (int i = 0; i < otherList.Count; i++) {
        otherList[i].name = "Cell" + (table.rowIndex + 1) + (digitList.Count + i + 1);
      }

      cells.Clear();
      cells.AddRange(digitList);
      cells.AddRange(otherList);
    }

    table.rowsHeight = table.rowsHeight + SpacingTop + PaddingTop + rect.height + PaddingBottom;
    table.totalSpacingY = table.totalSpacingY + SpacingTop;
    
    table.rowIndex = table.rowIndex + 1;
    table.prevRow = this;

    spacingTop = spacingTopStored;
    spacingTopUnits = spacingTopUnitsStored;

    height = heightStored;
    heightUnits = heightUnitsStored;

    // Uses widths from the previous pass: a table 300 wide with cellsWidth 200 and totalSpacingX
    // 20 gives scaleX 280 / 180, about 1.56.
    if (table.isReparse && cellsWidth > totalSpacingX)
      scaleX = (table.rect.width - totalSpacingX) / (cellsWidth - totalSpacingX);
    else
      scaleX = 1;

    cellsWidth = 0;
    totalSpacingX = 0;

    colIndex = 0;
    prevCell = null;
    if (cells.Count > 0) {
      children.Clear();
      ParseCells();
    }
    else {
      ParseChildren();
    }

    // Spacing Right
    if (prevCell != null) {
      // The spacing to the right of the last parsed column is added to the width once, after all
      // cells.
      var spacingRight = CellScript.GetSpacingRight(table, table.cols, colIndex - 1, prevCell);

      cellsWidth += spacingRight;
      totalSpacingX += spacingRight;
    }

    if (cellsWidth == 0)
      cellsWidth = rect.width;

    cellsWidth += PaddingLeft + PaddingRight;
    totalSpacingX += PaddingLeft + PaddingRight;

    // The table keeps the widest row's width.
    table.colsWidth = Mathf.Max(table.colsWidth, cellsWidth);
  }
}
