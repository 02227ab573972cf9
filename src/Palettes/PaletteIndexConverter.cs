using System;
using System.Globalization;

namespace Vellelor.Palettes
{
	/// <summary>
	/// Converts between a palette cell location index and its textual
	/// representation.
	/// </summary>
	public abstract class PaletteIndexConverter
	{
		/// <summary>
		/// Converts a palette cell location to a string.
		/// </summary>
		/// <param name="index">The location index the palette cell.</param>
		/// <returns>A textual representation of the location index.</returns>
		public abstract string ToString(int index);
		
		/// <summary>
		/// Converts a textual representation back to a palette location index.
		/// </summary>
		/// <param name="text">The textual description of the location.</param>
		/// <returns>The derived location index.</returns>
		/// <exception cref="FormatException">If the text cannot be converted to
		/// a number, a <see cref="FormatException"/> is thrown.</exception>
		public abstract int FromString(string text);

	}
	
	/// <summary>
	/// Converts between a row location index and its textual
	/// representation.
	/// </summary>
	public class PaletteRowConverter : PaletteIndexConverter
	{

		#region Public static methods

		/// <summary>
		/// The first index of the palette is traditionally
		/// the number one, not zero.
		/// </summary>
		private const int firstIndex = 1;

		public override string ToString(int index)
		{
			// Negative indices map to an empty string, which FromString turns back into
			// Cell.EmptyIndex. Example: index 0 gives "1".
			return index >= 0 ? (firstIndex + index).ToString(CultureInfo.InvariantCulture) : string.Empty;
		}

		public override int FromString(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				// int.Parse throws FormatException on non-numeric text and OverflowException on
				// values out of range. Input "0" gives -1 and is rejected below.
				int result = int.Parse(text, CultureInfo.InvariantCulture) - firstIndex;
				
				// Verify better that the input was correct.
				if (result < 0)
					throw new System.FormatException();

				return result;
			}

			// A null or empty string means no index, which mirrors ToString for negative input.
			return Cell.EmptyIndex;
		}
		#endregion
	}

	/// <summary>
	/// Converts between a column location index and its textual
	/// representation.
	/// </summary>
	public class PaletteColumnConverter : PaletteIndexConverter
	{
		#region Public static methods

		/// <summary>
		/// The first index is not entirely traditional, but can change.
		/// </summary>
		private const char firstIndexChar = 'A';

		public override string ToString(int index)
		{
			// Index 0 gives "A" and index 25 gives "Z". Larger indices continue with the
			// characters after 'Z' rather than wrapping to two letters.
			return index >= 0 ? ((char) (firstIndexChar + index)).ToString(CultureInfo.InvariantCulture) : string.Empty;
		}

		public override int FromString(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				// char.Parse accepts only a single character, so longer text throws
				// FormatException. The text is upper-cased, so "b" and "B" both give 1.
				int result = char.Parse(text.ToUpper(CultureInfo.InvariantCulture)) - firstIndexChar;

				// Verify better that the input was correct.
				if (result < 0)
					throw new System.FormatException();
				
				return result;
			}

			return Cell.EmptyIndex;
		}
		#endregion
	}
}
