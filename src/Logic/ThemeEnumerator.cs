using System;
using System.IO;

namespace Vellelor.Logic
{
	/// <summary>
	/// The names of the custom themes stored for a printer, in order.
	/// </summary>
	public class ThemeEnumerator
	{
		private Printer printer;

		public ThemeEnumerator(Printer printer)
		{
			this.printer = printer;
		}

		public string[] Enumerate()
		{
			string[] files = Directory.GetFiles(ThemeSerializer.GetFolder(printer), "*" + ThemeSerializer.Extension);
			string[] names = Array.ConvertAll(files, Path.GetFileNameWithoutExtension);
			Array.Sort(names, StringComparer.CurrentCultureIgnoreCase);
			return names;
		}
	}
}
