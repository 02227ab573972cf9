/*
 * Palette coordinate with read-only Row and Column and value equality; Empty sets both to
 * EmptyIndex.
 */
using System;
using System.Globalization;

namespace Vellelor.Palettes
{
  public struct Cell
  {
    public static readonly int EmptyIndex = -1;

    public static readonly Cell Empty = new Cell(EmptyIndex, EmptyIndex);

    private int row;
    private int column;

    public Cell(int row, int column)
    {
      this.row = row;
      this.column = column;
    }
    public int Row
    {
      get { return row; }
    }
    public int Column
    {
      get { return column; }
    }
    /// <summary>
    /// Either negative index makes a cell empty, so (3,-1) is empty though not equal to Empty.
    /// </summary>
    public bool IsEmpty
    {
      get { return row < 0 || column < 0; }
    }
    public override bool Equals(object obj)
    {
      return obj is Cell && Equals((Cell)obj);
    }
    public bool Equals(Cell cell)
    {
      return cell.row == row && cell.column == column;
    }
    public override string ToString()
    {
      return Row.ToString(CultureInfo.InvariantCulture) + "; " + Column.ToString(CultureInfo.InvariantCulture);
    }
    public override int GetHashCode()
    {
      // XOR lets distinct cells share a hash, e.g. (1,2) and (2,1) both give 3; Equals still
      // compares both indexes.
      return Row ^ Column;
    }
    public static bool operator == (Cell cell1, Cell cell2)
    {
      return cell1.Equals(cell2);
    }
    public static bool operator != (Cell cell1, Cell cell2)
    {
      return !(cell1 == cell2);
    }
  }
}
