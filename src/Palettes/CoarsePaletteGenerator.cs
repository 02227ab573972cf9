/*
 * Builds a palette of variations around one base colour. Generate walks eight saturation bands,
 * each with several lightness rows and an odd-or-even run of hues centred on the base hue.
 * GetLocation gives each candidate a grid cell, and IsInRange decides whether the colour counts as
 * near enough to the base. Every candidate is placed in the builder. Those out of range are
 * flagged as not allowed, and the in-range colour closest to the base becomes the marked cell.
 */
using System;
using System.Drawing;
using Vellelor.Utilities;

namespace Vellelor.Palettes
{
	internal class CoarsePaletteGenerator : Vellelor.Utilities.IGenerator<Palette>
	{
        /// <summary>
        /// Floor for candidate saturation; band 7 in Generate sits exactly at this value.
        /// </summary>
        public static readonly double MinSaturation = 0.125;

        private const double HueRange = 30.0;
		private const double HueTolerance = 1.0;
		private const double LightnessRange = 1.0;
		private const double SaturationRange = 1.0;
        private const double Epsilon = 0.000001;
		private const double MaxNeutralCompression = 3.0;
		private Color baseColor;

		public CoarsePaletteGenerator(Color baseColor)
		{
			if (baseColor.IsEmpty) {
				throw new ArgumentException("Base color could not be empty");
			}
			this.baseColor = baseColor;
		}

		/// <summary>
		/// Returns false when the candidate's saturation is too low, its saturation or lightness
		/// strays more than 1 from the base, its hue is more than 31 degrees off, or the neutral
		/// check fails. It also rewrites value.Hue through ref.
		/// </summary>
		private static bool IsInRange(HlsColor old, ref HlsColor value)
		{
			bool result = true;
			if (value.Saturation < MinSaturation - Epsilon) {
				//	Lower limit then actual
				result = false;
			}
			if (Math.Abs(value.Saturation - old.Saturation) > (SaturationRange + Epsilon) ||
					Math.Abs(value.Lightness - old.Lightness) > (LightnessRange + Epsilon)) {
				//	Too away from base color
				result = false;
			}
			//	Fix hue
			double dh = value.Hue - old.Hue;
			// Brings the hue difference into the range -180..180 so that distance is measured
			// around the wheel. With base 350 and candidate 10, dh goes from -340 to +20 and
			// value.Hue becomes 370.
			if (dh > 180) {
				dh -= 360;
			}
			if (dh < -180) {
				dh = 360 + dh;
			}
			value.Hue = old.Hue + dh;
			if (Math.Abs(dh) > (HueRange + HueTolerance + Epsilon)) {
				//	Too away from base color
				result = false;
			}
            //	Check for neutral colors - compression
            double neutralSaturation = 0.0;
            // Compares the candidate against 17 greys (saturation 0, lightness 0, 1/16, ... 1).
            // Its offset from any grey, on either axis, may not exceed three times the base
            // colour's distance from that grey.
            for (int n = 0; n <= 16; n++)
            {
                double neutralLightness = n / 16.0;
                double oldDistance = Geometry.Distance(old.Saturation, old.Lightness, neutralSaturation, neutralLightness);
                // A base colour that is itself one of these greys has a distance of zero, so that
                // grey is skipped instead of being divided by.
                if (oldDistance > 0.0)
                {
                    if (Math.Abs(value.Saturation - neutralSaturation) / oldDistance > MaxNeutralCompression ||
                            Math.Abs(value.Lightness - neutralLightness) / oldDistance > MaxNeutralCompression)
                    {
                        result = false;
                    }
                }
            }
            return result;
		}

		/// <summary>
		/// Maps band rowHeight, lightness row and hue column to a grid cell. Each later check
		/// overrides the earlier ones, so for rowHeight 2 row 1 becomes type 2 and row 2 becomes
		/// type 1. Columns step y by 2; for band 0, row 0 gives x 7 and y 0, 2, ... 16.
		/// </summary>
		private static Cell GetLocation(int rowHeight, int row, int col)
		{
			int rowType = 0;
			if (row == 0) {
				rowType = 0;
			}
			if (rowHeight > 0) {
				if (row == rowHeight) {
					rowType = 1;
				}
			}
			if (rowHeight > 1) {
				if (row == 1) {
					rowType = 2;
				}
			}
			if (rowHeight > 2) {
				if (row == rowHeight - 1) {
					rowType = 3;
				}
			}
			if (rowHeight > 3) {
				if (row == 2) {
					rowType = 4;
				}
			}
			if (rowHeight > 4) {
				if (row == rowHeight - 2) {
					rowType = 5;
				}
			}
			if (rowHeight > 5) {
				if (row == 3) {
					rowType = 6;
				}
			}
			if (rowHeight > 6) {
				if (row == rowHeight - 3) {
					rowType = 7;
				}
			}
			int x = 0;
			int y = 0;
			switch (rowType) {
				case 0:
					//	Full view
					x = 7 - rowHeight;
					y = rowHeight + 2 * col;
					break;
				case 1:
					//	No black
					x = 8 + rowHeight - 1;
					y = 1 + rowHeight - 1 + 2 * col;
					break;
				case 2:
					//	No white
					x = 21 - rowHeight + 2;
					y = rowHeight - 2 + 2 * col;
					break;
				case 3:
					//	No white no black
					x = 22 + rowHeight - 3;
					y = 1 + rowHeight - 3 + 2 * col;
					break;
				case 4:
					//	No white no white
					x = 16 - rowHeight + 4;
					y = 10 + rowHeight - 4 + 2 * col;
					break;
				case 5:
					//	No black no black
					x = 17 + rowHeight - 5;
					y = 11 + rowHeight - 5 + 2 * col;
					break;
				case 6:
					//	No white no white no white no white
					x = 24 - rowHeight + 6;
					y = 12 + rowHeight - 6 + 2 * col;
					break;
				case 7:
					//	No black no black no black no black
					x = 25 + rowHeight - 7;
					y = 13 + rowHeight - 7 + 2 * col;
					break;
				default:
					//	Not used
					break;
			}
			return new Cell(x, y);
		}

		public Palette Generate()
		{
			using (PaletteBuilder builder = new PaletteBuilder()) {
				HlsColor baseHls = HlsColor.FromColor(this.baseColor);
				HlsColor result = baseHls;
				Cell focus = Cell.Empty;
				// Starts at Int32.MaxValue so the first in-range colour always becomes the focus;
				// if none is in range, focus stays Cell.Empty.
				double distance = Int32.MaxValue;
				for (int j = 0; j < 8; j++) {
					result.Saturation = 1.0 - (j / 8.0);
					// Spreads the 9-j hues of band j evenly over 60 degrees: band 0 steps 7.5
					// degrees from base-30 to base+30, and band 7 uses just base-30 and base+30.
					double hueStep = 2.0 * HueRange / (8 - j);
					int oddEvenCount = 9 - j;
					for (int oe = 0; oe <= j; oe++) {
						// Band j has j+1 rows, stepping down by 1/8 from 0.5 + j/16; band 7 runs
						// from 0.9375 down to 0.0625.
						result.Lightness = 0.5 + (j / 8.0) / 2.0 - oe / 8.0;
						for (int oec = 0; oec < oddEvenCount; oec++) {
						    result.Hue = baseHls.Hue - hueStep * ((oddEvenCount - 1) / 2.0) + (oec * hueStep);
						    Color color;
						    Cell cell = GetLocation(j, oe, oec);
						    // IsInRange must run before ToColor in both branches, because it
						    // rewrites the hue that ToColor then uses.
						    if (IsInRange(baseHls, ref result)) {
						        color = result.ToColor();
                                double currentDistance = Geometry.Distance(this.baseColor, color);
                                if (currentDistance < distance)
                                {
                                    distance = currentDistance;
                                    focus = cell;
                                }
						    } else {
						        color = result.ToColor();
						        // Rejected colours are still placed in their cell below, only
						        // flagged as not allowed.
						        builder.SetColorUnallowed(cell);
						    }
						    {
								builder.SetColor(color, cell);
						    }
						}
					}
				}
				builder.AddReferenceColor(this.baseColor);
				builder.MarkedColor = focus;
				return builder.CreatePalette();
			}
		}
	}
}
