using System.Drawing;

namespace Vellelor.Palettes
{
	/// <summary>
	/// A grid of colour entries with the reference colours it was made around, the marked cell
	/// (the entry nearest the colour sought) and the groups that are set apart when drawn.
	/// </summary>
	public class Palette
	{
		private Entry[,] entries;
		private Color[] referenceColors;
		private Cell markedCell;
		private Group[] groups;

		public Palette(Entry[,] entries, Color[] referenceColors, Cell markedCell, Group[] groups)
		{
			this.entries = entries;
			this.referenceColors = referenceColors;
			this.markedCell = markedCell;
			this.groups = groups;
		}

		public Entry this[int row, int column]
		{
			get { return this.entries[row, column]; }
		}

		public Entry this[Cell cell]
		{
			get { return this.entries[cell.Row, cell.Column]; }
		}

		public int NumberOfRows
		{
			get { return this.entries.GetLength(0); }
		}

		public int NumberOfColumns
		{
			get { return this.entries.GetLength(1); }
		}

		public Color[] ReferenceColors
		{
			get { return this.referenceColors; }
		}

		public Cell MarkedCell
		{
			get { return this.markedCell; }
		}

		public Group[] Groups
		{
			get { return this.groups; }
		}

		/// <summary>
		/// A cell can be picked when it lies inside the grid and holds a colour that the
		/// generator's rules allow.
		/// </summary>
		public bool IsCellAllowed(Cell cell)
		{
			if (cell.IsEmpty || cell.Row >= NumberOfRows || cell.Column >= NumberOfColumns)
			{
				return false;
			}
			Entry entry = this[cell];
			return !entry.IsEmpty && !entry.IsUnallowed;
		}

		/// <summary>
		/// A row is valid when it lies inside the grid and holds at least one colour.
		/// </summary>
		public bool IsRowValid(int row)
		{
			if (row < 0 || row >= NumberOfRows)
			{
				return false;
			}
			for (int column = 0; column < NumberOfColumns; column++)
			{
				if (!this.entries[row, column].IsEmpty)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsColumnValid(int column)
		{
			if (column < 0 || column >= NumberOfColumns)
			{
				return false;
			}
			for (int row = 0; row < NumberOfRows; row++)
			{
				if (!this.entries[row, column].IsEmpty)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// One grid position; an entry without a colour is empty and is not drawn.
		/// </summary>
		public class Entry
		{
			private Color color;
			private bool isUnallowed;

			public Entry() : this(Color.Empty, false)
			{
			}

			public Entry(Color color, bool isUnallowed)
			{
				this.color = color;
				this.isUnallowed = isUnallowed;
			}

			public Color Color
			{
				get { return this.color; }
			}

			public bool IsUnallowed
			{
				get { return this.isUnallowed; }
			}

			public bool IsEmpty
			{
				get { return this.color.IsEmpty; }
			}
		}

		/// <summary>
		/// A block of the grid; Bounds runs in columns along X and rows along Y.
		/// </summary>
		public class Group
		{
			private Rectangle bounds;
			private Cell[] cells;

			public Group(Rectangle bounds) : this(bounds, new Cell[0])
			{
			}

			public Group(Rectangle bounds, Cell[] cells)
			{
				this.bounds = bounds;
				this.cells = cells;
			}

			public Rectangle Bounds
			{
				get { return this.bounds; }
			}
		}
	}
}
