namespace Vellelor.Logic
{
	/// <summary>
	/// Shares information about an existing named
	/// <see cref="Theme"/> in an assembly or in
	/// the application's file access folder.
	/// </summary>
	public class Theme
	{
		#region Private variables

		/// <summary>
		/// The registered printer.
		/// </summary>
		private Printer printer;

		/// <summary>
		/// The base palette theme on
		/// top of which the replacements
		/// are done.
		/// </summary>
		private string baseTheme;

		/// <summary>
		/// Zero or more replacements.
		/// </summary>
		private Replacement[] replacements;

		/// <summary>
		/// Holds the color transform settings passed at construction. The Theme class never
		/// replaces this or any other field after the constructor.
		/// </summary>
		private ColorTransformSettings colorTransformSettings;

		/// <summary>
		/// The name of the theme.
		/// </summary>
		private string name;

		#endregion

		/// <summary>
		/// Initializes a new <see cref="Theme"/>. Only constructable
		/// by internal classes.
		/// </summary>
		internal Theme(Printer printer, string baseTheme, string name, Replacement[] replacements, ColorTransformSettings colorTransformSettings)
        {
			// All values are stored as given, without copying or null checks. Arrays such as
			// replacements stay shared with the caller.
			this.printer = printer;
			this.baseTheme = baseTheme;
			this.name = name;
			this.replacements = replacements;
			this.colorTransformSettings = colorTransformSettings;
        }

		/// <summary>
		/// The <see cref="Printer"/> that is this theme is intendeded for.
		/// </summary>
		public Printer Printer
		{
			get { return this.printer; }
		}

		/// <summary>
		/// The base theme.
		/// </summary>
		public string BaseTheme
		{
			get { return this.baseTheme; }
		}

		/// <summary>
		/// The replacements.
		/// </summary>
		public Replacement[] Replacements
		{
			// Returns the stored array itself, so changes made by callers are visible to this
			// theme.
			get { return this.replacements; }
		}

		/// <summary>
		/// Returns the color transform settings of the theme.
		/// </summary>
		public ColorTransformSettings ColorTransformSettings
		{
			get { return this.colorTransformSettings; }
		}


		/// <summary>
		/// The name of the theme.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

	}
}
