using Vellelor.Palettes;

namespace Vellelor.Logic {
	/// <summary>
	/// The print configuration holds the settings used when printing a palette.
	/// </summary>
	public class PrintConfiguration {
		private BaseTheme baseTheme;

		/// <summary>
		/// Keeps the theme as given, so a null theme reaches the print context unchanged.
		/// </summary>
		public PrintConfiguration(BaseTheme baseTheme) {
			this.baseTheme = baseTheme;
		}

		/// <summary>
		/// Gets the base theme for the print configuration.
		/// </summary>
		public BaseTheme BaseTheme {
			get { return baseTheme; }
		}
	}
}
