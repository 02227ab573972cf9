using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel.Design;

namespace Vellelor.Palettes
{
	#region PaletteMeasurements class

	/// <summary>
	/// Encapsulates measurement of a palette.
	/// </summary>
	public abstract class PaletteMeasurements
	{
		#region Private variables

		/// <summary>
		/// Reference to the palette represented.
		/// </summary>
		protected Palette palette;

		/// <summary>
		/// Reference to the rectangle being measured.
		/// </summary>
		protected Rectangle bounds;

		/// <summary>
		/// Indicates whether the palette has been measured.
		/// </summary>
		protected bool isMeasured = false;

		#endregion

		#region Public abstract methods

		/// <summary>
		/// Measures the palette.
		/// </summary>
		public abstract void Measure();

		/// <summary>
		/// Returns the palette cell at a place in the measured bounds.
		/// </summary>
		/// <param name="pt">The point in question.</param>
		/// <returns>If a palette cell exists at the point, the cell
		/// of that palette cell; otherwise, <see cref="Cell.Empty"/>.</returns>
		public abstract Cell GetCellAtPoint(Point pt);

		/// <summary>
		/// Returns the internally used rectangle of a palette cell.
		/// </summary>
		/// <param name="cell">The cell in the palette.</param>
		/// <returns>The internally used rectangle of the cell, or <see cref="RectangleF.Empty"/> if no valid cell is specified.</returns>
		public abstract RectangleF GetCellRectangle(Cell cell);

		#endregion

		#region Public properties

		/// <summary>
		/// The palette to measure.
		/// </summary>
		public Palette Palette
		{
			get { return palette; }

			set
			{
				if (palette != value)
				{
					palette = value;
					Reset();
				}
			}
		}

		/// <summary>
		/// The surrounding bounds rectangle in which the palette is being measured.
		/// </summary>
		public Rectangle Bounds
		{
			get { return bounds; }

			set
			{
				if (bounds != value)
				{
					bounds = value;
					Reset();
				}
			}
		}
		#endregion

		#region Public readonly properties

		/// <summary>
		/// If <see langword="true"/>, the palette has been measured.
		/// </summary>
		public bool IsMeasured { get { return isMeasured; } }

		#endregion

		#region Protected methods

		/// <summary>
		/// Resets all internal variables.
		/// </summary>
		protected virtual void Reset() { isMeasured = false; }

		#endregion
	}

	#endregion

	#region StandardPaletteMeasurements class

	/// <summary>
	/// Represents a standard palette measurement.
	/// </summary>
	public class StandardPaletteMeasurements : PaletteMeasurements
	{
		#region Internal variables

		/// <summary>
		/// Half the size used to draw each color spot.
		/// </summary>
		internal SizeF halfSpotSize = SizeF.Empty;

		/// <summary>
		/// The factor used to proportion the maximum row label size.
		/// </summary>
		internal readonly double rowLabelFactor = 1.3;

		/// <summary>
		/// The spacing between color spots.
		/// </summary>
		internal double spacing = 0;

		/// <summary>
		/// The left side of the palette, i.e. where the row label area
		/// starts.
		/// </summary>
		internal double rowLeft = 0;

		/// <summary>
		/// The top of the palette, i.e. where the column label area
		/// starts.
		/// </summary>
		internal double columnTop = 0;

		/// <summary>
		/// The center points of the rows.
		/// </summary>
		internal double[] rowCenters = null;

		/// <summary>
		/// The distance between each row.
		/// </summary>
		internal double rowDistance = 0;

		/// <summary>
		/// The bottom of the palette, i.e. where the column label area stops.
		/// </summary>
		internal double columnBottom = 0;

		/// <summary>
		/// The center points of the columns.
		/// </summary>
		internal double[] columnCenters = null;

		/// <summary>
		/// The distance between each column.
		/// </summary>
		internal double columnDistance = 0;

		/// <summary>
		/// The right of the palette, i.e. where the reference color area starts.
		/// </summary>
		internal double rowRight = 0;

		/// <summary>
		/// The location of the reference color bounding boxes in that exact order.
		/// </summary>
		internal RectangleF[] referenceColorBounds = null;

		#endregion

		#region Constants

		/// <summary>
		/// The number of columns assumed to be used by a reference color.
		/// </summary>
		private const int referenceColorWidth = 5;

		/// <summary>
		/// The number of rows assumed to be used by a reference color.
		/// </summary>
		private const int referenceColorHeight = 3;

		/// <summary>
		/// The factor of a grid cell that makes up the spacing.
		/// </summary>
		private const double spacingFactor = 0.1667;

		#endregion

		#region Private variables

		/// <summary>
		/// Indicates whether a palette has many extra spaces in it. By many we mean that
		/// every other spot is a spacing spot.
		/// </summary>
		private bool isPaletteSparsed = false;

		/// <summary>
		/// The unified pitch at which to measure with.
		/// </summary>
		private double gridPitch = 0;

		/// <summary>
		/// The pitch of the grid rows.
		/// </summary>
		private double rowPitch = 0;

		/// <summary>
		/// The pitch of the grid columns.
		/// </summary>
		private double columnPitch = 0;

		/// <summary>
		/// The used pitch of the grid, without spacings.
		/// </summary>
		private double pitch = 0;

		#endregion

		#region Measurement methods

		/// <summary>
		/// Measures the palette.
		/// </summary>
		public override void Measure()
		{
			// Measure does nothing once it has run. Changing Palette or Bounds calls Reset, which
			// allows a new measurement.
			if (!isMeasured && IsAllInformationAvailable())
			{
				// Check if the palette is sparsed.
				this.isPaletteSparsed = IsPaletteSparsed(this.palette);

				// Find out after which rows the groups of the palette are
				// separated by an extra spacing.
				int[] spacedRows = FindExtraRowSpacing(this.palette);

				// Find out the number of columns that a reference color
				// requires.
				double columnsNeeded = referenceColorWidth;

				// Find reference color expansion.
				bool expansion = FindReferenceColorExpansion();

				// Find out how many rows and then find out what the row pitch is.
				double rows = this.palette.NumberOfRows + spacedRows.Length * spacingFactor;
				// One extra row of pitch is added for the column label band above the grid, and
				// each group gap counts as a sixth of a row. Example: 10 rows with 2 gaps and a
				// height of 400 give 400 / (1 + 10.3334), about 35.3.
				this.rowPitch = bounds.Height / (1 + rows);

				// Find out how many columns and then find out what the column pitch is.
				double columns = this.isPaletteSparsed ? this.palette.NumberOfColumns + 1 : this.palette.NumberOfColumns * 2;
				// The denominator adds the row label band, one spacing and the optional reference
				// color columns to the grid columns. Sparsed palettes need only one extra column,
				// because their empty odd cells are drawn over by the wider spots.
				this.columnPitch = bounds.Width / (this.rowLabelFactor * 0.8333 + spacingFactor + columns + (expansion ? columnsNeeded : 0));
				// Using the smaller pitch for both axes keeps the spots in proportion and makes
				// the grid fit the tighter dimension.
				this.gridPitch = Math.Min(this.rowPitch, this.columnPitch);

				// Calculate the spacing between cells in the grid.
				this.spacing = this.gridPitch * spacingFactor;
				
				// Calculate the pitch at which the grid is base later, without taking
				// spacings into account.
				this.pitch = this.gridPitch - this.spacing;

				// Override row pitch and column pitch to accomodate for overflow.
				this.rowPitch = this.pitch;
				// The column pitch loses only half a spacing, so spots are wider than they are
				// tall. The half spot width is the whole column pitch.
				this.columnPitch = this.gridPitch - this.spacing / 2;

				// Calculate the half spot size.
				this.halfSpotSize = new SizeF((float)this.columnPitch, (float)(this.rowPitch / 2));

				// Measure the rows first.

				// Calculate the left edge of the palette, where the row labels start and
				// where the color spots end.
				// The left side of the palette will be located at the pitch x the maximum
				// row label factor away from the left bounds.
				this.rowLeft = this.bounds.Left + this.rowLabelFactor * (this.pitch);

				// Calculate the top edge of the palette, where the column labels start and
				// the color spots end.
				// The top of the palette will be located x pitch away from the top of the bounds.
				this.columnTop = this.bounds.Top + this.pitch;
				
				// Calculate the row centroids.
				this.rowCenters = new double[this.palette.NumberOfRows];
				// The first row center lies one spacing and half a spot below the column label
				// band.
				double firstRowCenter = this.columnTop + this.spacing + this.halfSpotSize.Height;
				this.rowDistance = 2 * this.halfSpotSize.Height + this.spacing;
				{
					int i = 0; double value = firstRowCenter;
					while (i < this.palette.NumberOfRows)
					{
						this.rowCenters[i] = value;
						value += this.rowDistance;

						// spacedRows must stay sorted for the binary search; FindExtraRowSpacing
						// always returns it sorted. A match adds one more spacing after that row
						// as the gap between groups.
						if (Array.BinarySearch<int>(spacedRows, i) >= 0)
						{
							value += this.spacing;
						}

						i++;
					}

					// This is the bottom edge of the last spot, including any gap added after the
					// last row.
					this.columnBottom = value - this.halfSpotSize.Height;
				}

				// Measure the columns.
				// Calculate the column centroids.
				// Determine where the row label area starts, after the left of the
				// palette, then plus the spacing and the half spot size for the one row
				// where the label is written.
				this.columnCenters = new double[this.palette.NumberOfColumns];
				// Columns start one spacing and half a spot right of rowLeft.
				double firstColumnCenter = this.rowLeft + this.spacing + this.halfSpotSize.Width;

				// The distance between each column is the spot size plus the spacing. For
				// sparsed palettes, where only every other column holds a spot, the
				// distance is halved.
				this.columnDistance = (this.isPaletteSparsed ? 1 : 2) * (this.halfSpotSize.Width + this.spacing / 2);
				{
					double value = firstColumnCenter;
					for (int i = 0; i < this.palette.NumberOfColumns; i++)
					{
						this.columnCenters[i] = value;
						value += this.columnDistance;
					}

					// For sparsed palettes half a step is added back, so the right edge ends on a
					// full pitch after the last column.
					this.rowRight = value - this.halfSpotSize.Width + (this.isPaletteSparsed ?
						// Force it to calculate as if it were a full pitch.
					    this.halfSpotSize.Width + this.spacing / 2 :
						0);
				}

				// Find the location of the reference color boxes.
				this.referenceColorBounds = FindReferenceColorBounds(expansion);

				// The flag is set last, so a Measure call without a palette or with empty bounds
				// leaves the object unmeasured and can be retried.
				isMeasured = true;
			}
		}

		/// <summary>
		/// Returns the palette cell at a place in the measured bounds.
		/// </summary>
		/// <param name="pt">The point in question.</param>
		/// <returns>If a palette cell exists at the point, the <see cref="Cell"/>
		/// of that palette cell; otherwise, <see cref="Cell.Empty"/>.</returns>
		public override Cell GetCellAtPoint(Point pt)
		{
			// Find the row index.
			int row = -1;
			{
				int i = 0;
				while (i < this.rowCenters.Length)
				{
					// The bounds are exclusive, so points on the spacing between rows or exactly
					// on a spot edge hit no row.
					if (pt.Y > this.rowCenters[i] - this.halfSpotSize.Height && pt.Y < this.rowCenters[i] + this.halfSpotSize.Height)
					{
						row = i;
						break;
					}

					i++;
				}

				// If no rectangle is found, exit.
				if (row == -1)
					return Cell.Empty;
			}

			// Find the column index.
			int column = -1;
			{
				int i = 0;
				while (i < this.columnCenters.Length)
				{
					// Make sure the color isn't empty for X location checking, since they don't exist in Y rows.
					if (pt.X > this.columnCenters[i]-this.halfSpotSize.Width && pt.X < this.columnCenters[i]+this.halfSpotSize.Width && !this.palette[row,i].IsEmpty)
					{
						column = i;
						break;
					}

					i++;
				}

				// If no rectangle is found, exit.
				if (column == -1)
					return Cell.Empty;
			}

			// If a number was found, return it.
			if (!this.palette[row,column].IsEmpty)
			{
				return new Cell(row,column);
			}

			return Cell.Empty;
		}

		/// <summary>
		/// Returns the spot rectangle of a cell, centered on its row and column centers.
		/// </summary>
		public override RectangleF GetCellRectangle(Cell cell)
		{
			// Negative indices are not rejected here; only Cell.IsEmpty and the upper bounds are
			// checked. This assumes Measure has already run, since the center arrays are null
			// before that.
			if (cell.IsEmpty || cell.Row >= this.rowCenters.Length || cell.Column >= this.columnCenters.Length)
			{
				return RectangleF.Empty;
			}

			return new RectangleF(
				new PointF(
					(float)(this.columnCenters[cell.Column] - this.halfSpotSize.Width),
				    (float)(this.rowCenters[cell.Row] - this.halfSpotSize.Height)
					),
				new SizeF(
				    2 * this.halfSpotSize.Width,
				    2 * this.halfSpotSize.Height
					)
				);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Clears every derived value so no stale layout survives a change of palette or bounds.
		/// </summary>
		protected override void Reset()
		{
			base.Reset();
			this.isPaletteSparsed = false;
			this.pitch = 0;
			this.spacing = 0;
			this.halfSpotSize = SizeF.Empty;
			this.rowLeft = 0;
			this.columnTop = 0;
			this.rowCenters = null;
			this.rowDistance = 0;
			this.columnBottom = 0;
			this.columnCenters = null;
			this.columnDistance = 0;
			this.rowRight = 0;
			this.referenceColorBounds = null;
		}

		#endregion

		#region Private method

		/// <summary>
		/// Returns true if all information is available.
		/// </summary>
		/// <returns></returns>
		private bool IsAllInformationAvailable() { return this.palette != null && !this.bounds.IsEmpty; }

		/// <summary>
		/// Returns true if a palette is sparsed, i.e. all odd cells in the palette grid are empty for every row.
		/// </summary>
		/// <param name="palette">The palete to be measured.</param>
		/// <returns>If a palette is sparsed, i.e. all odd cells in the palette grid are empty for every row,
		/// true; otherwise, false.</returns>
		private static bool IsPaletteSparsed(Palette palette)
		{
			// Each filled cell must be followed by an empty cell before the next filled cell. Two
			// filled cells next to each other in any row make the palette not sparsed. A palette
			// with no filled cells counts as sparsed.
			for (int row = 0; row < palette.NumberOfRows; row++)
			{
				bool isEmptyColumn = true;
				for (int column = 0; column < palette.NumberOfColumns; column++)
				{
					if (!palette[row, column].IsEmpty)
					{
						if (!isEmptyColumn)
							return false;

						// Empty has to alternate.
						isEmptyColumn = false;
					}
					else
					{
						if (!isEmptyColumn)
							isEmptyColumn = true;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the sorted row indices after which an extra group gap is drawn, with no
		/// duplicates. Row 0 is never included, and rows at or past NumberOfRows are skipped.
		/// </summary>
		private static int[] FindExtraRowSpacing(Palette palette)
		{
			SortedDictionary<int, bool> result = new SortedDictionary<int, bool>();

			// Loop through all groups in a specific palette.
			foreach (Palette.Group group in palette.Groups)
			{
				// Rows after the top row can be for a certain group spaced out from the rest of the palette.
				// If this is the case, find where we have to allow a larger spacing.
				if (group.Bounds.Top - 1 > 0)
					result[group.Bounds.Top - 1] = true;

				if (group.Bounds.Bottom < palette.NumberOfRows)
					result[group.Bounds.Bottom] = true;
			}

			int[] resultArray = new int[result.Count];
			result.Keys.CopyTo(resultArray, 0);
			return resultArray;
		}

		/// <summary>
		/// Determines whether a certain section of the palette grid is completely empty.
		/// </summary>
		/// <param name="palette">The palette to check.</param>
		/// <param name="startRow">The first row in the palette grid.</param>
		/// <param name="startColumn">The first column in the palette grid.</param>
		/// <param name="endRow">The ending row in the palette grid.</param>
		/// <param name="endColumn">The ending column in the palette grid.</param>
		/// <returns>If the section is empty, true; otherwise, false.</returns>
		private static bool IsPaletteSectionEmpty(Palette palette, int startRow, int startColumn, int endRow, int endColumn)
		{
			// The end row and end column are exclusive.
			for (int row = startRow; row < endRow; row++)
			{
				for (int column = startColumn; column < endColumn; column++)
				{
					// Early exit.
					if (!palette[row,column].IsEmpty)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns true when the reference colors must go to the right of the grid. They only fit
		/// inside a sparsed palette when the last six columns of the top four rows per reference
		/// color are all empty.
		/// </summary>
		private bool FindReferenceColorExpansion()
		{
			// Find where to place reference color.
			// When a palette is sparsed, a test is made to see
			// if only 6 (five for reference color + one for
			// spacing) columns need to be free from the edge of the
			// palette.
			if (!this.isPaletteSparsed ||
				this.palette.NumberOfColumns < 6 ||
				this.palette.NumberOfRows < 4 * this.palette.ReferenceColors.Length ||
				!IsPaletteSectionEmpty(this.palette, 0, this.palette.NumberOfColumns-6, 4 * this.palette.ReferenceColors.Length, this.palette.NumberOfColumns))
			{
				// This extends the palette area, placing the reference colors to the right side.
				return true;
			}

			return false;
		}

		private RectangleF[] FindReferenceColorBounds(bool expansion)
		{
			double columnLeft;
			double rowTop;

			// Is the color pushed outside the palette bounds?
			if (!expansion)
			{
				// This index is only reached without expansion, which already guarantees at least
				// six columns.
				columnLeft = this.columnCenters[this.palette.NumberOfColumns - 6];
				rowTop = rowCenters[0];
			}
			else
			{
				columnLeft = this.rowRight;
				rowTop = this.rowCenters[0];
			}

			// Find the opposite corner of the rectangle.
			double columnRight = columnLeft + referenceColorWidth * this.gridPitch;
			// Boxes are stacked vertically, one referenceColorHeight grid pitch apart, starting at
			// the first row center.
			double rowBottom = rowTop + referenceColorHeight * this.gridPitch;

			// Find the center point of the rectangles.
			PointF centerPoint = new PointF(
				(float)(columnLeft + columnRight) / 2,
				(float)(rowTop + rowBottom) / 2);

			// The size of each reference color box.
			SizeF maximumSize = new SizeF(
				(float)(referenceColorWidth * this.columnPitch),
				(float)(referenceColorWidth * this.rowPitch / 2));

			RectangleF[] baseMeasurements = new RectangleF[this.palette.ReferenceColors.Length];
			for (int i = 0; i < this.palette.ReferenceColors.Length; i++)
			{
				RectangleF bounds = new RectangleF(
					centerPoint.X - maximumSize.Width / 2,
					centerPoint.Y - maximumSize.Height / 2,
					maximumSize.Width,
					maximumSize.Height);

				baseMeasurements[i] = bounds;

				// The center moves down one slot per reference color, so the boxes appear in the
				// same order as ReferenceColors.
				centerPoint.Y += (float)(referenceColorHeight * this.gridPitch);
			}

			return baseMeasurements;
		}


		#endregion
	}

	#endregion
}
