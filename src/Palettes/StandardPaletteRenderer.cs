using System.Drawing;

namespace Vellelor.Palettes
{
	/// <summary>
	/// Draws a palette as laid out by <see cref="StandardPaletteMeasurements"/>: row labels on the
	/// left, column labels on top, a spot per colour, the reference colours in their boxes and a
	/// frame around the marked cell. Cells the palette does not allow are struck through.
	/// </summary>
	public class StandardPaletteRenderer : PaletteRenderer
	{
		private const string FontFamily = "Arial";

		public override PaletteMeasurements Draw<Context>(Context context, Palette palette, Rectangle bounds, PaletteMeasurements measurements)
		{
			// Measurements of another kind are replaced; the same palette and bounds keep the
			// measured layout, since the setters reset it only on a change.
			StandardPaletteMeasurements standard = measurements as StandardPaletteMeasurements;
			if (standard == null)
			{
				standard = new StandardPaletteMeasurements();
			}
			standard.Palette = palette;
			standard.Bounds = bounds;
			standard.Measure();

			context.BeginDocument();
			context.BeginPage();
			if (standard.IsMeasured)
			{
				DrawLabels(context, palette, bounds, standard);
				DrawCells(context, palette, standard);
				DrawReferenceColors(context, palette, standard);
			}
			context.EndPage();
			context.EndDocument();

			return standard;
		}

		public override void Draw<Context>(Context context, Palette palette, Rectangle bounds)
		{
			Draw(context, palette, bounds, null);
		}

		private void DrawLabels(IContext context, Palette palette, Rectangle bounds, StandardPaletteMeasurements m)
		{
			float height = m.halfSpotSize.Height * 2;
			context.SelectFont(FontFamily, height * 0.8f);
			context.SelectBrush(Color.Black);

			context.SelectStringAlignment(ContentAlignment.MiddleRight);
			for (int row = 0; row < palette.NumberOfRows; row++)
			{
				if (palette.IsRowValid(row))
				{
					context.DrawString(RowConverter.ToString(row), new RectangleF(bounds.Left, (float)m.rowCenters[row] - m.halfSpotSize.Height, (float)(m.rowLeft - bounds.Left), height));
				}
			}

			context.SelectStringAlignment(ContentAlignment.BottomCenter);
			for (int column = 0; column < palette.NumberOfColumns; column++)
			{
				if (palette.IsColumnValid(column))
				{
					context.DrawString(ColumnConverter.ToString(column), new RectangleF((float)m.columnCenters[column] - m.halfSpotSize.Width, bounds.Top, m.halfSpotSize.Width * 2, (float)(m.columnTop - bounds.Top)));
				}
			}
		}

		private static void DrawCells(IContext context, Palette palette, StandardPaletteMeasurements m)
		{
			for (int row = 0; row < palette.NumberOfRows; row++)
			{
				for (int column = 0; column < palette.NumberOfColumns; column++)
				{
					Palette.Entry entry = palette[row, column];
					if (!entry.IsEmpty)
					{
						RectangleF spot = m.GetCellRectangle(new Cell(row, column));
						context.SelectBrush(entry.Color);
						context.FillRectangle(spot);
						if (entry.IsUnallowed)
						{
							context.SelectPen(Color.Gray, 1);
							context.DrawLine(new PointF(spot.Left, spot.Bottom), new PointF(spot.Right, spot.Top));
						}
					}
				}
			}

			if (palette.IsCellAllowed(palette.MarkedCell))
			{
				RectangleF marked = m.GetCellRectangle(palette.MarkedCell);
				marked.Inflate((float)m.spacing / 2, (float)m.spacing / 2);
				context.SelectPen(Color.Black, (float)m.spacing / 3);
				context.DrawRectangle(marked);
			}
		}

		private static void DrawReferenceColors(IContext context, Palette palette, StandardPaletteMeasurements m)
		{
			context.SelectPen(Color.Black, 1);
			for (int i = 0; i < palette.ReferenceColors.Length; i++)
			{
				context.SelectBrush(palette.ReferenceColors[i]);
				context.FillRectangle(m.referenceColorBounds[i]);
				context.DrawRectangle(m.referenceColorBounds[i]);
			}
		}
	}
}
