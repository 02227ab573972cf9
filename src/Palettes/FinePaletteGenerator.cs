/*
 * Builds a palette of 25 columns by 5 rows around a medium colour, checking every cell against a
 * base colour. Generate works in HLS. First it shifts the medium colour's lightness and saturation
 * so the grid fits, and keeps its hue near the base hue. Then it walks i, j and k offsets, using
 * GetLocation to place each candidate and IsInRange to judge it. The in-range cell nearest the
 * medium colour becomes the marked cell.
 */
using System;
using System.Drawing;
using Vellelor.Utilities;

namespace Vellelor.Palettes
{
	internal class FinePaletteGenerator : IGenerator<Palette>
	{
		#region Fields
		private const double HueRange = 30;
		private const double HueTolerance = 1;
		private const double Epsilon = 1e-6;
		private const double MinSaturation = 0.125;
		private const double LightnessRange = 1;
		private const double SaturationRange = 1;
		private const double MaxNeutralCompression = 3;
		private const double ExpandFactor = 2.0;
		
		private Color baseColor;
		private Color mediumColor;
		#endregion

		#region Constructor
		public FinePaletteGenerator(Color baseColor, Color mediumColor)
		{
			if(baseColor.IsEmpty)
				throw new ArgumentException("Base color could not be empty");
			if(mediumColor.IsEmpty)
				throw new ArgumentException("Medium color could not be empty");

			this.baseColor = baseColor;
			this.mediumColor = mediumColor;
		}
		#endregion

		#region Private Static Methods
		/// <summary>
		/// Maps each (i, j) pair, both in -2..2, to a distinct column 0 to 24 in nested L-shaped
		/// runs: the i = -2 row gives 0-4, the j = 2 column 5-8, the i = -1 row 9-12, and so on
		/// until (2, -2) gives 24.
		/// </summary>
		private static Cell GetLocation(int i, int j, int n)
		{
			int x = 0;
			if(i == -2)
				x = 2 + j;
			if(i > -2 && j == 2)
				x = 6 + i;
			if(i == -1 && j < 2)
				x = 11 + j;
			if(i > -1 && j == 1)
				x = 13 + i;
			if(i == 0 && j < 1)
				x = 18 + j;
			if(i > 0 && j == 0)
				x = 18 + i;
			if(i == 1 && j < 0)
				x = 23 + j;
			if(i > 1 && j == -1)
				x = 21 + i;
			if(i == 2 && j == -2)
				x = 24;

			// Generate advances n once per hue step, and each (i, j) starts at a multiple of 5, so
			// the row equals k + 2.
			int y = n % 5;

			return new Cell(x, y);
		}

		/// <summary>
		/// Returns false if saturation drops under MinSaturation, or either component moves beyond
		/// its range from old, or hue differs by over 31 degrees, or the candidate is stretched
		/// past MaxNeutralCompression relative to any of 17 grey points; every test runs.
		/// </summary>
		private static bool IsInRange(HlsColor old, ref HlsColor value)
		{
			bool rangeOk = true;
			double hueShift;
			double neutralSaturation = 0;

			if(value.Saturation < MinSaturation - Epsilon)
				rangeOk = false;

			if(Math.Abs(value.Saturation - old.Saturation) > SaturationRange + Epsilon
				|| Math.Abs(value.Lightness - old.Lightness) > LightnessRange + Epsilon)
				rangeOk = false;

			hueShift = value.Hue - old.Hue;
			if(hueShift > 180)
				hueShift -= 360;
			if(hueShift < -180)
				hueShift += 360;

			// The ref hue is rewritten onto old's side of the wrap: old 350 with value 5 gives
			// shift 15 and hue 365.
			value.Hue = old.Hue + hueShift;
			if(Math.Abs(hueShift) > (HueRange + HueTolerance + Epsilon))
				rangeOk = false;

			for(int i = 0; i < 17; i++)
			{
				double neutralLightness = i / 16.0;
				double distance = Geometry.Distance(
					old.Saturation, old.Lightness,
					neutralSaturation, neutralLightness);
				if(distance > 0)
				{
					if(Math.Abs(value.Saturation - neutralSaturation) / distance > MaxNeutralCompression
						|| Math.Abs(value.Lightness - neutralLightness) / distance > MaxNeutralCompression)
						rangeOk = false;
				}
			}

			return rangeOk;
		}
		#endregion

		public Palette Generate()
		{
			using(PaletteBuilder builder = new PaletteBuilder())
			{
				// Initialize Colors
				HlsColor media = HlsColor.FromColor(mediumColor);
				HlsColor baseHls = HlsColor.FromColor(baseColor);
				HlsColor actual = media;
				HlsColor temp = baseHls;
				int n = 0;
				Cell locationMedia = Cell.Empty;
				double distanceMedia = Int32.MaxValue;

				double dH;
				double dL;
				double dS;
				double dd;
				// This works out to dH = 3 / saturation, so saturation 0.5 spaces hue steps 6
				// degrees apart and k spans ±12.
				dH = 120.0 / (8.0 * media.Saturation) / 5.0;
				dS = 0.05;
				dL = 0.025;

				// i + j runs from -4 to 4, so lightness spans ±0.1; the top must fit under 1 -
				// S/2. For example, L 0.9 and S 0.4 give dd 0.2, which yields L 0.8 and S 0.2,
				// with the top at exactly 0.9.
				if(actual.Lightness + 4.0 * dL > 1.0 - 0.5 * actual.Saturation + Epsilon)
				{
					dd = actual.Lightness + 4.0 * dL - (1.0 - 0.5 * actual.Saturation);
					actual.Lightness -= dd / 2.0;
					actual.Saturation -= dd;
					if(actual.Saturation < MinSaturation - Epsilon)
					{
						dd = MinSaturation - actual.Saturation;
						actual.Saturation += dd;
						actual.Lightness -= dd / 2.0;
					}
				}

				// This is the mirror case at the bottom: dd is negative, so lightness rises and
				// saturation falls; L 0.2 with S 0.4 becomes L 0.25 with S 0.3.
				if(actual.Lightness - 4.0 * dL < 0.5 * actual.Saturation - Epsilon)
				{
					dd = actual.Lightness - 4.0 * dL - 0.5 * actual.Saturation;
					actual.Lightness -= dd / 2.0;
					actual.Saturation += dd;
					if(actual.Saturation < MinSaturation - Epsilon)
					{
						dd = MinSaturation - actual.Saturation;
						actual.Saturation += dd;
						actual.Lightness += dd / 2.0;
					}
				}

				// Clamps the centre hue so two hue steps either way stay within HueRange of the base
				// hue, measured the short way round, so 355 against 5 counts as -5.
				double centerHue = actual.Hue;
				if(centerHue - baseHls.Hue > 180)
					centerHue -= 360;
				if(centerHue - baseHls.Hue < -180)
					centerHue += 360;
				if(centerHue + 2.0 * dH > baseHls.Hue + HueRange - Epsilon)
					centerHue = baseHls.Hue + HueRange - 2.0 * dH;
				if(centerHue - 2.0 * dH < baseHls.Hue - HueRange - Epsilon)
					centerHue = baseHls.Hue - HueRange + 2.0 * dH;
				actual.Hue = centerHue;
				
				


				for(int i = -2; i < 3; i++)
				{
					temp.Saturation = media.Saturation - i * (1.0 / 8.0) / 5.0;
					for(int j = -2; j < 3; j++)
					{
						// Raising i lowers both saturation and lightness, while raising j raises
						// saturation and lowers lightness.
						temp.Saturation = actual.Saturation - i * dS + j * dS;
						temp.Lightness = actual.Lightness - (i + j) * dL;
						for(int k = -2; k < 3; k++)
						{
							temp.Hue = actual.Hue + k * dH;

							Cell c = GetLocation(i, j, n);
							Color color;

							// Only in-range cells compete for the marked cell; if none qualify,
							// MarkedColor stays Cell.Empty.
							if(IsInRange(baseHls, ref temp))
							{
								color = temp.ToColor();
								double distance = Geometry.Distance(mediumColor, color);
								if(distance < distanceMedia)
								{
									distanceMedia = distance;
									locationMedia = c;
								}
							}
							else
							{
								// Out-of-range colours are still placed in the palette, only
								// flagged as unallowed.
								color = temp.ToColor();
								builder.SetColorUnallowed(c);
							}

							n++;

							builder.SetColor(color, c);
						}
					}
				}
				builder.AddReferenceColor(baseColor);
				builder.AddReferenceColor(mediumColor);
				builder.MarkedColor = locationMedia;
				// Columns 8, 15, 20 and 23 end the first four runs laid out by GetLocation.
				builder.AddGroup(0, 0, 8, 0);
				builder.AddGroup(0, 0, 15, 0);
				builder.AddGroup(0, 0, 20, 0);
				builder.AddGroup(0, 0, 23, 0);

				return builder.CreatePalette();
			}
		}
	}
}
