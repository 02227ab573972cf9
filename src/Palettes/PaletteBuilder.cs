namespace Vellelor.Palettes {
	using System;
	using System.Collections.Generic;
	using Drawing = System.Drawing;

	/// <summary>
	/// Builder class for palettes.
	/// </summary>
	/// <remarks>
	/// The builder class is used for making it easy to construct a palette.
	/// </remarks>
	public class PaletteBuilder: IDisposable {
		#region Fields

		/// <summary>
		/// Sparse table keyed by row, then column. Only cells that were set exist here until
		/// CreatePalette fills the gaps.
		/// </summary>
		Dictionary<int, Dictionary<int, Entry>> table;

		/// <summary>
		/// One more than the largest row or column index seen. A single SetColor at row 2, column 5
		/// yields a 3 by 6 palette.
		/// </summary>
		int numberOfRows;
		int numberOfColumns;
		/// <summary>
		/// Counts distinct cells. Setting the same cell again overwrites its color without counting
		/// it twice.
		/// </summary>
		int numberOfColors;

		List<Palette.Group> groups;
		List<Drawing.Color> referenceColors;

		/// <summary>
		/// Non-null only between BeginGroup and EndGroup; SetColor adds each cell it sets to this
		/// list.
		/// </summary>
		List<Cell> currentGroup;
		Cell markedColor = Cell.Empty;

		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initializes a new instance of the PaletteBuilder class.
		/// </summary>
		public PaletteBuilder() {
			table = new Dictionary<int, Dictionary<int, Entry>>();
			groups = new List<Palette.Group>();
			referenceColors = new List<Drawing.Color>();
		}

		/// <summary>
		/// Creates a palette entry at the specified location, if one
		/// doesn't already exist.
		/// </summary>
		/// <param name="row">The row of the entry.</param>
		/// <param name="column">The column of the entry.</param>
		void CreateEntry(int row, int column) {
			if (!table.ContainsKey(row)) {
				// Negative indices are stored but leave the size unchanged. CreatePalette reads
				// only from index 0 up, so they never reach the palette.
				numberOfRows = Math.Max(numberOfRows, row + 1);
				table[row] = new Dictionary<int, Entry>();
			}
			if (!table[row].ContainsKey(column)) {
				numberOfColumns = Math.Max(numberOfColumns, column + 1);
				table[row][column] = new Entry();
				numberOfColors++;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Sets the color of an entry in the palette.
		/// </summary>
		/// <param name="color">The color to apply at the location.</param>
		/// <param name="row">The row of the palette entry.</param>
		/// <param name="column">The column of the palette entry.</param>
		public void SetColor(Drawing.Color color, int row, int column) {
			CreateEntry(row, column);
			// Entry is a class, so this changes the stored entry in place. An IsUnallowed flag set
			// earlier stays set.
			table[row][column].Color = color;
			if (currentGroup != null) {
				// A cell set twice within a group is recorded twice. SetColorUnallowed never adds
				// to the group.
				currentGroup.Add(new Cell(row, column));
			}
		}

		/// <summary>
		/// Sets the color of an entry in the palette.
		/// </summary>
		/// <param name="color">The color to apply at the location.</param>
		/// <param name="location">The location of palette entry.</param>
		public void SetColor(Drawing.Color color, Cell location) {
			SetColor(color, location.Row, location.Column);
		}

		/// <summary>
		/// Marks an entry in the palette as being unallowed, i.e. it
		/// is used as part of a number of rules but doesn't apply any
		/// color.
		/// </summary>
		/// <param name="row">The row of the palette entry.</param>
		/// <param name="column">The column of the palette entry.</param>
		public void SetColorUnallowed(int row, int column) {
			CreateEntry(row, column);
			table[row][column].IsUnallowed = true;
		}

		/// <summary>
		/// Marks an entry in the palette as being unallowed, i.e. it
		/// is used as part of a number of rules but doesn't apply any
		/// color.
		/// </summary>
		/// <param name="location">The location of the palette entry.</param>
		public void SetColorUnallowed(Cell location) {
			SetColorUnallowed(location.Row, location.Column);
		}

		/// <summary>
		/// Sets which palette color is marked.
		/// </summary>
		/// <value>
		/// The new marked color.
		/// </value>
		public Cell MarkedColor {
			set {
				this.markedColor = value;
			}
		}

		/// <summary>
		/// Adds a rectangular group in the palette.
		/// </summary>
		/// <param name="startRow">The start row of the group.</param>
		/// <param name="startColumn">The start column of the group.</param>
		/// <param name="endRow">The stop row of the group.</param>
		/// <param name="endColumn">The stop column of the group.</param>
		public void AddGroup(int startRow, int startColumn, int endRow, int endColumn) {
			// Rectangle takes x before y, so the column comes first. The end row and column are
			// the group's last, so Right and Bottom name them.
			groups.Add(new Palette.Group(new Drawing.Rectangle(startColumn, startRow, endColumn - startColumn, endRow - startRow)));
		}

		/// <summary>
		/// Starts adding a group of non-rectangular colors in the palette.
		/// </summary>
		public void BeginGroup() {
			// Calling this again before EndGroup discards the cells collected so far.
			currentGroup = new List<Cell>();
		}

		/// <summary>
		/// Ends adding a group of non-rectangular colors in the palette.
		/// </summary>
		public void EndGroup() {
			if (currentGroup != null) {
				// Every group cell has already been created, so its row and column lie below
				// numberOfRows and numberOfColumns. Starting from the last index lets Math.Min
				// find the smallest.
				int top = numberOfRows - 1;
				int bottom = 0;
				int left = numberOfColumns - 1;
				int right = 0;
				for (int i = 0; i < currentGroup.Count; i++) {
					Cell location = currentGroup[i];
					top = Math.Min(top, location.Row);
					bottom = Math.Max(bottom, location.Row);
					left = Math.Min(left, location.Column);
					right = Math.Max(right, location.Column);
				}
				// The bounds end on the last row and column, as AddGroup's do.
				groups.Add(new Palette.Group(new Drawing.Rectangle(left, top, right - left, bottom - top), currentGroup.ToArray()));
				// Later SetColor calls no longer join this group. Without an open group this
				// method does nothing.
				currentGroup = null;
			}
		}

		/// <summary>
		/// Add a reference color.
		/// </summary>
		/// <param name="color">The reference color.</param>
		public void AddReferenceColor(Drawing.Color color) {
			referenceColors.Add(color);
		}

		/// <summary>
		/// Create the palette.
		/// </summary>
		/// <returns>
		/// A palette.
		/// </returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		public Palette CreatePalette() {
			// Every position gets an entry, and positions never set get a default Palette.Entry.
			// With nothing set, the array is 0 by 0.
			Palette.Entry[,] entries = new Palette.Entry[numberOfRows, numberOfColumns];

			for (int row = 0; row < numberOfRows; row++) {
				if (table.ContainsKey(row)) {
					for (int column = 0; column < numberOfColumns; column++) {
						if (table[row].ContainsKey(column)) {
							Entry entry = table[row][column];
							entries[row, column] = new Palette.Entry(entry.Color, entry.IsUnallowed);
						}
						else {
							entries[row, column] = new Palette.Entry();
						}
					}
				}
				else {
					for (int column = 0; column < numberOfColumns; column++) {
						entries[row, column] = new Palette.Entry();
					}
				}
			}

			// ToArray copies the lists, so later builder calls do not change this palette's groups
			// or reference colors.
			return new Palette(entries, referenceColors.ToArray(), markedColor, groups.ToArray());
		}

		/// <summary>
		/// Cleans up after the builder.
		/// </summary>
		/// <param name="disposing">
		/// True to release both managed and unmanaged resources; false to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				table.Clear();
				// After disposing, the fields are null, and calls that use the table or lists
				// throw NullReferenceException.
				table = null;

				groups.Clear();
				groups = null;

				referenceColors.Clear();
				referenceColors = null;
			}
		}

		/// <summary>
		/// Finalizes an instance of the PaletteBuilder class.
		/// </summary>
		~PaletteBuilder() {
			// Dispose(false) touches no fields, so finalization releases nothing.
			Dispose(false);
		}

		/// <summary>
		/// Cleans up after the builder.
		/// </summary>
		void IDisposable.Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Helper classes

		/// <summary>
		/// Helper class for a palette entry.
		/// </summary>
		class Entry {
			#region Fields

			/// <summary>
			/// Entry is a class rather than a struct so that SetColor and SetColorUnallowed can
			/// assign its fields through the dictionary indexer.
			/// </summary>
			public Drawing.Color Color;
			public bool IsUnallowed;

			#endregion
		}

		#endregion
	}
}
