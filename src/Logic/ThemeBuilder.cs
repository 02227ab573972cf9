namespace Vellelor.Logic
{
	using System.Drawing.Imaging;

	using Vellelor.Configuration.Serialization;

	/// <summary>
	/// Building block to create themes.
	/// </summary>
	public class ThemeBuilder
	{
		#region Data members

		Printer printer;
		string name;
		string baseTheme;
		ReplacementCollection replacements;
		ColorTransformSettings colorTransformSettings;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ThemeBuilder"/> class.
		/// </summary>
		public ThemeBuilder()
		{
			this.name = string.Empty;
			this.replacements = new ReplacementCollection();

			// A new builder starts with the stored colour transform settings and not with empty
			// ones.
			this.colorTransformSettings = ColorTransformSettings.Deserialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ThemeBuilder"/> class.
		/// </summary>
		/// <param name="printer">The printer.</param>
		/// <param name="name">The name.</param>
		public ThemeBuilder(Printer printer, string name)
		{
			this.printer = printer;
			this.name = name;
			this.replacements = new ReplacementCollection();
			this.colorTransformSettings = ColorTransformSettings.Deserialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ThemeBuilder"/> class.
		/// </summary>
		/// <param name="theme">The theme.</param>
		public ThemeBuilder(Theme theme)
		{
			this.printer = theme.Printer;
			this.name = theme.Name;

			this.baseTheme = theme.BaseTheme;

			// The replacements are copied, so editing the builder does not change the source
			// theme.
			this.replacements = new ReplacementCollection(theme.Replacements);

			// The settings object is shared with the source theme and is not copied.
			this.colorTransformSettings = theme.ColorTransformSettings;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the printer.
		/// </summary>
		/// <value>The printer.</value>
		public Printer Printer
		{
			get { return printer; }
			set { printer = value; }
		}

		/// <summary>
		/// Gets or sets the name of the base theme.
		/// </summary>
		/// <value>The name of the base theme.</value>
		public string BaseTheme
		{
			get { return baseTheme; }
			set { baseTheme = value; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets the replacements.
		/// </summary>
		/// <value>The replacements.</value>
		public ReplacementCollection Replacements
		{
			get { return replacements; }
			set { replacements = value; }
		}

		/// <summary>
		/// Gets the color settings.
		/// </summary>
		/// <value>The color settings.</value>
		public ColorTransformSettings ColorTransformSettings
		{
			get {return colorTransformSettings;}
			set { colorTransformSettings = value; }
		}

		#endregion

		#region Public member functions

		/// <summary>
		/// Resets this instance.
		/// </summary>
		public void Reset()
		{
			printer = null;
			baseTheme = string.Empty;
			// Reset keeps the current colour transform settings and sets the name to a fixed
			// default.
			replacements.Clear();
			this.name = "Logo1";
		}

		/// <summary>
		/// Creates a new <see cref="Theme"/> based upon the changes
		/// made to this instance of the <see cref="ThemeBuilder"/>.
		/// </summary>
		/// <returns>
		/// The new <see cref="Theme"/> instance.
		/// </returns>
		public Theme CreateTheme()
		{
			// The replacements are taken as a snapshot, so later edits to the builder do not reach
			// a theme that has already been created.
			return new Theme(printer, this.baseTheme, name, this.replacements.ToArray(), colorTransformSettings);
		}

		#endregion
	}
}
