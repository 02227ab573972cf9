using System;
using System.IO;
using System.Xml.Serialization;
using Vellelor.FileLocations;

namespace Vellelor.Logic
{
	/// <summary>
	/// The rules and blending weights that ColorTransformGenerator applies to the replacements.
	/// The stored settings live in the application data folder; without them the defaults apply.
	/// </summary>
	[Serializable]
	public class ColorTransformSettings
	{
		private static readonly string filename = "ColorTransformSettings.xml";

		public double MinSaturation = 0.125;
		public double HueRange = 30.0;
		public double HueTolerance = 1.0;
		public double MaxNeutralCompression = 3.0;
		public double HueBlending = 0.0;
		public double Blending = 0.5;
		public double MaxEdgeCompression = 3.0;
		public bool Snap = false;
		public bool SnapOnly = false;
		public bool ConstHue = false;

		public static ColorTransformSettings DefaultSettings
		{
			get { return new ColorTransformSettings(); }
		}

		public static ColorTransformSettings Deserialize()
		{
			string path = Path.Combine(Folders.Application, filename);
			if (!File.Exists(path))
			{
				return DefaultSettings;
			}
			using (TextReader reader = new StreamReader(path))
			{
				return (ColorTransformSettings)new XmlSerializer(typeof(ColorTransformSettings)).Deserialize(reader);
			}
		}
	}
}
