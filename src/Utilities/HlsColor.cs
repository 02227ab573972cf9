namespace Vellelor.Utilities {
	using System;

	/// <summary>
	/// Represents a color in the HLS color space. The HLS color space
	/// is an alternative to the RGB color space. The HLS space consists
	/// of three components; hue, lightness and saturation.
	/// </summary>
	public struct HlsColor {
		#region Fields

		/// <summary>
		/// Hue is in degrees and is nominally 0 to 360. Lightness and saturation are nominally 0 to
		/// 1. Only the property setters wrap values; the constructor stores them as given.
		/// </summary>
		double hue;
		double lightness;
		double saturation;

		#endregion

		#region Methods

		/// <summary>
		/// Gets the hue of an RGB color.
		/// </summary>
		/// <param name="red">The red component of the RGB color.</param>
		/// <param name="green">The green component of the RGB color.</param>
		/// <param name="blue">The blue component of the RGB color.</param>
		/// <returns>
		/// The hue component of the color in the HLS color space.
		/// </returns>
		public static double GetHue(double red, double green, double blue) {
			// A gray has no hue. Returning 0 here also keeps the divisions below from dividing by
			// zero.
			if (red == green && red == blue) {
				return 0;
			}
			else {
				double hue;
				// In every branch the divisor is the largest component minus the smallest, which
				// is non-zero once the gray case is out.
				if (Max3(red, green, blue) == red) {
					if (Math.Min(green, blue) == green) {
						double fTmp = 360 - 60 * (blue - green) / (red - green);
						// When green equals blue the formula gives 360, which is folded to 0 so
						// the result stays below 360 before the shift.
						hue = fTmp == 360 ? 0 : fTmp;
					}
					else {
						hue = 0 + 60 * (green - blue) / (red - blue);
					}
				}
				else if (Max3(red, green, blue) == green) {
					if (Math.Min(red, blue) == red) {
						hue = 120 + 60 * (blue - red) / (green - red);
					}
					else {
						hue = 120 - 60 * (red - blue) / (green - blue);
					}
				}
				else {
					if (Math.Min(red, green) == red) {
						hue = 240 - 60 * (green - red) / (blue - red);
					}
					else {
						hue = 240 + 60 * (red - green) / (blue - green);
					}
				}

				// Every hue is shifted by 60 degrees: pure red (255,0,0) gives 60, green 180 and
				// blue 300. ToColor uses the same sector layout, so changing the shift here means
				// changing the sectors there.
				hue += 60;
				if (hue >= 360) {
					hue -= 360;
				}

				return hue;
			}
		}

		/// <summary>
		/// Gets the lightness of an RGB color.
		/// </summary>
		/// <param name="red">The red component of the RGB color.</param>
		/// <param name="green">The green component of the RGB color.</param>
		/// <param name="blue">The blue component of the RGB color.</param>
		/// <returns>
		/// The lightness component of the color in the HLS color space.
		/// </returns>
		public static double GetLightness(double red, double green, double blue) {
			// This is the average of the largest and smallest components, scaled to 0..1. For
			// example, (200,100,50) gives 250 / 510 ≈ 0.49.
			return (Max3(red, green, blue) + Min3(red, green, blue)) / 255.0 / 2.0;
		}

		/// <summary>
		/// Gets the saturation of an RGB color.
		/// </summary>
		/// <param name="red">The red component of the RGB color.</param>
		/// <param name="green">The green component of the RGB color.</param>
		/// <param name="blue">The blue component of the RGB color.</param>
		/// <returns>
		/// The saturation component of the color in the HLS color space.
		/// </returns>
		public static double GetSaturation(double red, double green, double blue) {
			// This is the spread between the largest and smallest components, scaled to 0..1 and
			// not divided by lightness. For example, (200,100,50) gives 150 / 255 ≈ 0.59. ToColor
			// relies on this form.
			return (Max3(red, green, blue) - Min3(red, green, blue)) / 255.0;
		}

		/// <summary>
		/// Creates an HLS color from an RGB color.
		/// </summary>
		/// <param name="red">The red component of the RGB color.</param>
		/// <param name="green">The green component of the RGB color.</param>
		/// <param name="blue">The blue component of the RGB color.</param>
		/// <returns>
		/// An HLS color.
		/// </returns>
		public static HlsColor FromRgb(int red, int green, int blue) {
			return new HlsColor(
				GetHue(red, green, blue),
				GetLightness(red, green, blue),
				GetSaturation(red, green, blue)
				);
		}

		/// <summary>
		/// Creates an HLS color from an RGB color.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>
		/// The converted color.
		/// </returns>
		public static HlsColor FromColor(System.Drawing.Color color) {
			return FromRgb(color.R, color.G, color.B);
		}

		/// <summary>
		/// Converts a color in the HLS space to an RGB color.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>
		/// The converted RGB color.
		/// </returns>
		public static System.Drawing.Color ToColor(HlsColor color) {
			double r = 0;
			double g = 0;
			double b = 0;

			double h = color.Hue;
			double l = color.Lightness;
			double s = color.Saturation;

			// These undo GetLightness and GetSaturation. With l ≈ 0.49 and s ≈ 0.59, maxVal ≈
			// 0.784 (200) and minVal ≈ 0.196 (50).
			double maxVal = l + s / 2;
			double minVal = l - s / 2;
			// Hue is wrapped here because the constructor does not pass through the Hue setter.
			// Exactly 360 is kept and handled by the last sector.
			for (; h < 0; h += 360) {
			}
			for (; h > 360; h -= 360) {
			}

			// There are six 60-degree sectors. In each one, one component is maxVal, one is
			// minVal, and the third is interpolated between them. At a shared boundary both
			// branches give the same color, so the first match wins.
			if (h >= 0 && h <= 60) {
				h = 1 - h / 60;
				double val = minVal + h * (maxVal - minVal);
				b = val;
				g = minVal;
				r = maxVal;
			}
			else if (h >= 60 && h <= 120) {
				h = (h - 60) / 60;
				double val = minVal + h * (maxVal - minVal);
				b = minVal;
				g = val;
				r = maxVal;
			}
			else if (h >= 120 && h <= 180) {
				h = 1 - (h - 120) / 60;
				double val = minVal + h * (maxVal - minVal);
				b = minVal;
				g = maxVal;
				r = val;
			}
			else if (h >= 180 && h <= 240) {
				h = (h - 180) / 60;
				double val = minVal + h * (maxVal - minVal);
				b = val;
				g = maxVal;
				r = minVal;
			}
			else if (h >= 240 && h <= 300) {
				h = 1 - (h - 240) / 60;
				double val = minVal + h * (maxVal - minVal);
				b = maxVal;
				g = val;
				r = minVal;
			}
			else if (h >= 300 && h <= 360) {
				h = (h - 300) / 60;
				double val = minVal + h * (maxVal - minVal);
				b = maxVal;
				g = minVal;
				r = val;
			}

			// Adding 0.5 before the truncating cast rounds to nearest: 0.784 * 255 + 0.5 ≈ 200.4,
			// which becomes 200.
			int red = (int)(255 * r + 0.5);
			int green = (int)(255 * g + 0.5);
			int blue = (int)(255 * b + 0.5);

			// Values given to the constructor are not limited, so l ± s / 2 can fall outside 0..1.
			// Color.FromArgb throws for components outside 0..255.
			red = Zero(red);
			green = Zero(green);
			blue = Zero(blue);
			red = Clip(red);
			green = Clip(green);
			blue = Clip(blue);

			return System.Drawing.Color.FromArgb(red, green, blue);
		}

		/// <summary>
		/// Operator for comparing if two HLS colors are identical.
		/// </summary>
		/// <param name="color1">The first color to compare.</param>
		/// <param name="color2">The second color to compare.</param>
		/// <returns>
		/// True if the two colors are identical; otherwise, false.
		/// </returns>
		public static bool operator ==(HlsColor color1, HlsColor color2) {
			return color1.Equals(color2);
		}

		/// <summary>
		/// Operator for comparing if two HLS colors are different.
		/// </summary>
		/// <param name="color1">The first color to compare.</param>
		/// <param name="color2">The second color to compare.</param>
		/// <returns>
		/// True if the two colors are different; otherwise, false.
		/// </returns>
		public static bool operator !=(HlsColor color1, HlsColor color2) {
			return !(color1 == color2);
		}

		/// <summary>
		/// Initialize an HLS color.
		/// </summary>
		/// <param name="hue">The hue component of the HLS color.</param>
		/// <param name="lightness">The lightness component of the HLS color.</param>
		/// <param name="saturation">The saturation component of the HLS color.</param>
		public HlsColor(double hue, double lightness, double saturation) {
			this.hue = hue;
			this.lightness = lightness;
			this.saturation = saturation;
		}

		/// <summary>
		/// Gets or sets the hue of the color.
		/// </summary>
		/// <value>
		/// The hue of the color.
		/// </value>
		public double Hue {
			get {
				return hue;
			}
			set {
				// Wraps instead of clamping: -30 becomes 330 and 400 becomes 40. 360 itself is
				// kept.
				for (; value < 0; value += 360) {
				}
				for (; value > 360; value -= 360) {
				}

				hue = value;
			}
		}

		/// <summary>
		/// Gets or sets the lightness of the color.
		/// </summary>
		public double Lightness {
			get {
				return lightness;
			}
			set {
				// Wraps by whole units instead of clamping: -0.25 becomes 0.75 and 1.5 becomes
				// 0.5. 0 and 1 are kept.
				for (; value < 0; value++) {
				}
				for (; value > 1; value--) {
				}

				lightness = value;
			}
		}

		/// <summary>
		/// Gets or sets the saturation of the color.
		/// </summary>
		public double Saturation {
			get {
				return saturation;
			}
			set {
				// Uses the same wrapping as Lightness.
				for (; value < 0; value++) {
				}
				for (; value > 1; value--) {
				}

				saturation = value;
			}
		}

		/// <summary>
		/// Converts this instance of an HLS color to an RGB color.
		/// </summary>
		/// <returns>
		/// An RGB.
		/// </returns>
		public System.Drawing.Color ToColor() {
			return ToColor(this);
		}

		/// <summary>
		/// Converts this instance of an HLS color to a string.
		/// </summary>
		/// <returns>
		/// A string.
		/// </returns>
		public override string ToString() {
			int hue = (int)Math.Round(this.hue);
			// Lightness and saturation are shown as percentages, so pure red prints
			// {HLS=(60,50,100)}.
			int lightness = (int)Math.Round(this.lightness * 100);
			int saturation = (int)Math.Round(this.saturation * 100);

			return "{HLS=(" + hue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + lightness.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + saturation.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")}";
		}

		/// <summary>
		/// Compares two HLS colors for equality.
		/// </summary>
		/// <param name="obj">The color to compare.</param>
		/// <returns>
		/// True if the two colors are equal within a rounding error; otherwise, false.
		/// </returns>
		public override bool Equals(object obj) {
			if (!(obj is HlsColor)) {
				return false;
			}

			HlsColor color = (HlsColor)obj;

			return CompareWithEpsilon(this.hue, color.hue) == 0 && CompareWithEpsilon(this.lightness, color.lightness) == 0 && CompareWithEpsilon(this.saturation, color.saturation) == 0;
		}

		/// <summary>
		/// Gets the hash code of the HLS color. Hash codes are suitable
		/// for use in hashing algorithms and data structures like a
		/// hash table.
		/// </summary>
		/// <returns>
		/// A hash code.
		/// </returns>
		public override int GetHashCode() {
			return this.hue.GetHashCode() ^ this.lightness.GetHashCode() ^ this.saturation.GetHashCode();
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Zeroes a number if it is negative.
		/// </summary>
		/// <param name="x">The number to zero, maybe.</param>
		/// <returns>
		/// The zeroed number.
		/// </returns>
		private static int Zero(int x) {
			if (x >= 0) {
				return x;
			}
			else {
				return 0;
			}
		}

		/// <summary>
		/// Clips a number if its greater than 255.
		/// </summary>
		/// <param name="x">The number to clip, maybe.</param>
		/// <returns>
		/// The clipped number.
		/// </returns>
		private static int Clip(int x) {
			if (x <= 255) {
				return x;
			}
			else {
				return 255;
			}
		}

		/// <summary>
		/// Gets the largest of three values.
		/// </summary>
		/// <param name="a">The first value.</param>
		/// <param name="b">The second value.</param>
		/// <param name="c">The third value.</param>
		/// <returns>
		/// The larges of the three input values.
		/// </returns>
		private static double Max3(double a, double b, double c) {
			return Math.Max(Math.Max(a, b), c);
		}

		/// <summary>
		/// Gets the smallest of three values.
		/// </summary>
		/// <param name="a">The first value.</param>
		/// <param name="b">The second value.</param>
		/// <param name="c">The third value.</param>
		/// <returns>
		/// The smallest of the three input values.
		/// </returns>
		private static double Min3(double a, double b, double c) {
			return Math.Min(Math.Min(a, b), c);
		}

		/// <summary>
		/// Compares two doubles by taking rounding errors into account.
		/// </summary>
		/// <param name="value1">The first value to compare.</param>
		/// <param name="value2">The second value to compare.</param>
		/// <returns>
		/// 0 if the two values are considered equal, -1 if the first value
		/// is less than the second value, and 1 if the second value is less
		/// than the first value, i.e. the same semantics as you would had
		/// used the expression 'value1.CompareTo(value2)'.
		/// </returns>
		static int CompareWithEpsilon(double value1, double value2) {
			// The tolerance is absolute and does not depend on magnitude; values 0.0000005 apart
			// count as equal.
			double result = value1 - value2;
			if (-0.000001 < result && result < 0.000001) {
				return 0;
			}
			else if (result < 0) {
				return -1;
			}
			else {
				return 1;
			}
		}

		#endregion
	}
}
