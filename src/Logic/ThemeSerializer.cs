using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using Vellelor.Configuration;
using Vellelor.FileLocations;
using Vellelor.Utilities;

namespace Vellelor.Logic
{
	/// <summary>
	/// Stores custom themes in the application data folder, one folder per printer: the theme
	/// itself and, beside it, its colour transform in the Cxf form. A printer whose device has a
	/// PCL configuration also gets the colour transform as PJL.
	/// </summary>
	public static class ThemeSerializer
	{
		internal const string Extension = ".xml";
		private const string CxfExtension = ".cxf";

		public static void Serialize(Theme theme)
		{
			StoredTheme stored = new StoredTheme();
			stored.BaseTheme = theme.BaseTheme;
			stored.Replacements = Array.ConvertAll(theme.Replacements, delegate(Replacement r) { return new int[] { r.SourceColor.ToArgb(), r.TargetColor.ToArgb() }; });
			stored.ColorTransformSettings = theme.ColorTransformSettings;
			using (Stream stream = File.Create(GetPath(theme.Printer, theme.Name, Extension)))
			{
				new XmlSerializer(typeof(StoredTheme)).Serialize(stream, stored);
			}

			ColorTransform transform = new ColorTransformGenerator(theme.Replacements, theme.ColorTransformSettings).Generate();
			using (Stream stream = File.Create(GetPath(theme.Printer, theme.Name, CxfExtension)))
			{
				ColorTransformSerializer.Serialize(transform, theme, stream, ColorTransformSerializer.Format.Cxf);
			}

			Device device = DevicesConfiguration.Instance.Devices[theme.Printer.Driver];
			if (device != null && !device.PclConfiguration.IsEmpty)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					ColorTransformSerializer.Serialize(transform, theme, stream, ColorTransformSerializer.Format.Pjl);
					PrinterHelper.SendBytesToPrinter(theme.Printer.Name, theme.Name, stream.ToArray());
				}
			}
		}

		public static Theme Deserialize(Printer printer, string name)
		{
			StoredTheme stored;
			using (Stream stream = File.OpenRead(GetPath(printer, name, Extension)))
			{
				stored = (StoredTheme)new XmlSerializer(typeof(StoredTheme)).Deserialize(stream);
			}
			Replacement[] replacements = Array.ConvertAll(stored.Replacements, delegate(int[] r) { return new Replacement(Color.FromArgb(r[0]), Color.FromArgb(r[1])); });
			return new Theme(printer, stored.BaseTheme, name, replacements, stored.ColorTransformSettings);
		}

		public static void Remove(Printer printer, string name)
		{
			File.Delete(GetPath(printer, name, Extension));
			File.Delete(GetPath(printer, name, CxfExtension));
		}

		internal static string GetFolder(Printer printer)
		{
			string folder = Path.Combine(Path.Combine(Folders.Application, "Themes"), printer.Name);
			Directory.CreateDirectory(folder);
			return folder;
		}

		private static string GetPath(Printer printer, string name, string extension)
		{
			return Path.Combine(GetFolder(printer), name + extension);
		}

		/// <summary>
		/// The stored form of a theme; colours as ARGB values, a source and target per replacement.
		/// </summary>
		public class StoredTheme
		{
			public string BaseTheme;
			public int[][] Replacements;
			public ColorTransformSettings ColorTransformSettings;
		}
	}
}
