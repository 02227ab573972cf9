using System.Collections.Generic;
using System.Drawing.Printing;
using Vellelor.Utilities;

namespace Vellelor.Logic
{
	/// <summary>
	/// Lists the installed printers with the driver each one uses.
	/// </summary>
	public class PrinterEnumerator
	{
		public Printer[] Enumerate()
		{
			List<Printer> printers = new List<Printer>();
			foreach (string name in PrinterSettings.InstalledPrinters)
			{
				printers.Add(new Printer(name, PrinterHelper.GetPrinterInfo(name).DriverName));
			}
			return printers.ToArray();
		}
	}
}
