using System.Collections.Generic;
using Vellelor.Configuration;

namespace Vellelor.Logic
{
	/// <summary>
	/// The base themes that Devices.xml gives the printer's driver; none for an unknown driver.
	/// </summary>
	public class BaseThemeEnumerator
	{
		private Printer printer;

		public BaseThemeEnumerator(Printer printer)
		{
			this.printer = printer;
		}

		public BaseTheme[] Enumerate()
		{
			List<BaseTheme> baseThemes = new List<BaseTheme>();
			Device device = DevicesConfiguration.Instance.Devices[printer.Driver];
			if (device != null)
			{
				foreach (Configuration.Theme theme in device.ThemesConfiguration.Themes)
				{
					baseThemes.Add(new BaseTheme(theme.Id, theme.Name));
				}
			}
			return baseThemes.ToArray();
		}
	}
}
