using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Vellelor.Utilities
{
	/// <summary>
	/// What the print system tells of a printer beside System.Drawing.Printing: here the print
	/// system is CUPS, asked through its commands.
	/// </summary>
	public static class PrinterHelper
	{
		private const string MediaType = "MediaType";

		public static PrinterInfo GetPrinterInfo(string printerName)
		{
			Match match = Regex.Match(Run("lpoptions", "-p " + Quote(printerName), null), @"printer-make-and-model=(?:'([^']*)'|(\S*))");
			return new PrinterInfo(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value);
		}

		/// <summary>
		/// The choices of the printer's MediaType option in their order; RawKind counts them from 1.
		/// </summary>
		public static PaperType[] PaperTypes(PrinterSettings settings)
		{
			string[] choices = GetMediaTypeChoices(settings);
			PaperType[] paperTypes = new PaperType[choices.Length];
			for (int i = 0; i < choices.Length; i++)
			{
				paperTypes[i] = new PaperType(choices[i].TrimStart('*'), i + 1);
			}
			return paperTypes;
		}

		/// <summary>
		/// The chosen paper type is the printer's current MediaType default; -1 without paper types.
		/// </summary>
		public static int GetPaperTypeIndex(PrinterSettings settings)
		{
			return Array.FindIndex(GetMediaTypeChoices(settings), delegate(string choice) { return choice.StartsWith("*"); });
		}

		public static void SetPaperTypeIndex(PrinterSettings settings, int index)
		{
			PaperType[] paperTypes = PaperTypes(settings);
			if (index >= 0 && index < paperTypes.Length)
			{
				Run("lpoptions", "-p " + Quote(settings.PrinterName) + " -o " + MediaType + "=" + paperTypes[index].TypeName, null);
			}
		}

		public static PaperType GetPaperType(PrinterSettings settings)
		{
			int index = GetPaperTypeIndex(settings);
			return index < 0 ? null : PaperTypes(settings)[index];
		}

		/// <summary>
		/// Sends the bytes to the printer as they are, as one raw job.
		/// </summary>
		public static void SendBytesToPrinter(string printerName, string documentName, byte[] bytes)
		{
			Run("lp", "-s -o raw -d " + Quote(printerName) + " -t " + Quote(documentName), bytes);
		}

		/// <summary>
		/// Without a driver's own dialog the page setup dialog shows the printing preferences.
		/// </summary>
		public static bool ShowPrintingPreferences(IntPtr owner, PageSettings pageSettings, PrinterSettings printerSettings)
		{
			using (PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.PageSettings = pageSettings;
				dialog.PrinterSettings = printerSettings;
				return dialog.ShowDialog(NativeWindow.FromHandle(owner)) == DialogResult.OK;
			}
		}

		/// <summary>
		/// A Graphics in the units of PageSettings.Bounds, hundredths of an inch, with a device
		/// resolution of 100 dpi, so page and device coordinates are the same.
		/// </summary>
		public static Graphics CreateMeasurementGraphics(PrinterSettings settings)
		{
			Bitmap bitmap = new Bitmap(1, 1);
			bitmap.SetResolution(100, 100);
			return Graphics.FromImage(bitmap);
		}

		private static string[] GetMediaTypeChoices(PrinterSettings settings)
		{
			Match match = Regex.Match(Run("lpoptions", "-p " + Quote(settings.PrinterName) + " -l", null), "^" + MediaType + "/[^:]*:(.*)$", RegexOptions.Multiline);
			return match.Success ? match.Groups[1].Value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
		}

		private static string Quote(string text)
		{
			return "'" + text.Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// Runs a print system command and returns what it writes; a failure throws with its message.
		/// </summary>
		private static string Run(string command, string arguments, byte[] input)
		{
			ProcessStartInfo info = new ProcessStartInfo("/bin/sh", "-c " + Quote(command + " " + arguments));
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			using (Process process = Process.Start(info))
			{
				if (input != null)
				{
					process.StandardInput.BaseStream.Write(input, 0, input.Length);
				}
				process.StandardInput.Close();
				string error = null;
				process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) { if (e.Data != null) error += e.Data; };
				process.BeginErrorReadLine();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					throw new IOException(error ?? command + " failed");
				}
				return output;
			}
		}
	}

	public class PrinterInfo
	{
		private string driverName;

		public PrinterInfo(string driverName)
		{
			this.driverName = driverName;
		}

		public string DriverName
		{
			get { return this.driverName; }
		}
	}

	public class PaperType
	{
		private string typeName;
		private int rawKind;

		public PaperType(string typeName, int rawKind)
		{
			this.typeName = typeName;
			this.rawKind = rawKind;
		}

		public string TypeName
		{
			get { return this.typeName; }
		}

		public int RawKind
		{
			get { return this.rawKind; }
		}
	}
}
