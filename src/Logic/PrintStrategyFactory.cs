using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

using Vellelor.Palettes;
using Vellelor.Utilities;
using Vellelor.Configuration;

namespace Vellelor.Logic {
	public abstract class PrintStrategy {
		protected virtual RectangleF GetAdjustedBounds(PageSettings pageSettings) {
			// make sure the bounds are relative to the margins
			RectangleF adjustedBounds = pageSettings.Bounds;
			// Page bounds include the unprintable area, so shifting by the hard margins puts the
			// origin where drawing starts.
			adjustedBounds.Offset(-pageSettings.HardMarginX, -pageSettings.HardMarginY);

			// compute the additional margins
			float marginX = Math.Max(pageSettings.HardMarginX, 10.0f);
			// Each margin is at least 10 units, so a printer reporting zero hard margins still
			// gets 15 units trimmed per side.
			float marginY = Math.Max(pageSettings.HardMarginY, 10.0f);

			// we wish to increase the margins by a factor of 1.5
			adjustedBounds.Inflate(-1.5f * marginX, -1.5f * marginY);

			return adjustedBounds;
		}

		public abstract void Print(PrintDocument printDocument, Palette palette, PaletteRenderer renderer, PrintConfiguration config);
	}

	public static class PrintStrategyFactory {
		/// <summary>
		/// Creates a print strategy for the given printer, depending on it's device type.
		/// </summary>
		/// <param name="printer">The printer.</param>
		/// <returns>The print strategy.</returns>
		public static PrintStrategy CreatePrintStrategy(Printer printer) {
			Device device = DevicesConfiguration.Instance.Devices[printer.Driver];
			// Raw printer-language output is used only when the driver maps to a known device with
			// a non-empty configuration; otherwise drawing goes through the print system.
			if ( device != null && !device.PclConfiguration.IsEmpty ) {
				return new PclPrintStrategy();
			}
			return new GuiPrintStrategy();
		}

		public sealed class GuiPrintStrategy : PrintStrategy {
			private Palette palette;
			private PaletteRenderer renderer;

			public override void Print(PrintDocument printDocument, Palette palette, PaletteRenderer renderer, PrintConfiguration config) {
				this.palette = palette;
				this.renderer = renderer;

				// print is done through StandardPrintController so that no status dialog is shown
				printDocument.PrintController = new StandardPrintController();
				printDocument.PrintPage += PrintPage;
				try {
					printDocument.Print();
				}
				finally {
					// Unhooking after printing, even a failed one, stops a reused document from
					// firing this handler twice on the next job.
					printDocument.PrintPage -= PrintPage;
				}
			}

			/// <summary>
			/// Runs once per page, using the palette and renderer stored by the latest Print call.
			/// </summary>
			private void PrintPage(object sender, PrintPageEventArgs e) {
				RectangleF bounds = GetAdjustedBounds(e.PageSettings);

				// create graphics for drawing
				using ( IContext context = new GraphicsContext(e.Graphics) ) {
					// render the theme to that graphics
					renderer.Draw(context, palette, Rectangle.Truncate(bounds));
				}
			}
		}

		public sealed class PclPrintStrategy : PrintStrategy {
			public override void Print(PrintDocument printDocument, Palette palette, PaletteRenderer renderer, PrintConfiguration config) {
				PrinterSettings printerSettings = printDocument.PrinterSettings;
				// Only default page settings are available here, since no page event is raised.
				RectangleF bounds = GetAdjustedBounds(printerSettings.DefaultPageSettings);

				// create the printer job and print everything
				using ( MemoryStream buffer = new MemoryStream() ) {
					// The context is disposed before the buffer is read so all output is written
					// first.
					using ( IContext context = new PclContext(printerSettings, buffer, config) ) {
						renderer.Draw(context, palette, Rectangle.Truncate(bounds));
					}

					// send to real printer
					PrinterHelper.SendBytesToPrinter(printerSettings.PrinterName, printDocument.DocumentName, buffer.ToArray());
				}
			}
		}
	}
}
