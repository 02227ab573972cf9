using System.Drawing;
using System.Globalization;
using System.IO;
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;
using Vellelor.Logic;
using Vellelor.Palettes;
using Vellelor.Properties;
using Vellelor.Utilities;
using Xunit;

namespace Vellelor.Tests
{
    [Collection("printers")]
    public class PrintingTests
    {
        /// <summary>
        /// One coarse palette built around the test source colour is shared by the printing tests
        /// and never changed here.
        /// </summary>
        private static readonly Palette Coarse = new CoarsePaletteGenerator(Color.FromArgb(200, 40, 40)).Generate();

        [Fact]
        public void PclPrinterGetsPclXlWithTheChosenMediaAndTreatment()
        {
            Printer printer = StandInPrinters.Get(StandInPrinters.Pcl);
            PrintStrategy strategy = PrintStrategyFactory.CreatePrintStrategy(printer);
            Assert.IsType<PrintStrategyFactory.PclPrintStrategy>(strategy);

            PrintDocument document = Document(printer);
            // The source at index 1 is the one the output check below expects as manual feed.
            document.PrinterSettings.DefaultPageSettings.PaperSource = document.PrinterSettings.PaperSources[1];
            // The paper type choice is kept beyond this document, so it is set back to 0 at the
            // end.
            PrinterHelper.SetPaperTypeIndex(document.PrinterSettings, 2);
            StandInPrinters.Clear(printer.Name);
            strategy.Print(document, Coarse, new StandardPaletteRenderer(), new PrintConfiguration(new BaseTheme("AdobeRGB")));

            byte[] output = StandInPrinters.Output(printer.Name);
            Assert.Contains("@PJL ENTER LANGUAGE = PCLXL", Encoding.ASCII.GetString(output));
            Assert.True(StandInPrinters.IndexOf(output, 0xC0, 2, 0xF8, 38) > 0, "manual feed media source");
            Assert.True(StandInPrinters.IndexOf(output, (byte)'s', (byte)'s', (byte)'y', 0xF8, 39) > 0, "glossy media type");
            Assert.True(StandInPrinters.IndexOf(output, 0xC0, 11, 0xF8, 120) > 0, "Adobe RGB colour treatment");
            // Printing must leave the typographic format's alignments at Near.
            Assert.Equal(StringAlignment.Near, StringFormat.GenericTypographic.Alignment);
            Assert.Equal(StringAlignment.Near, StringFormat.GenericTypographic.LineAlignment);
            PrinterHelper.SetPaperTypeIndex(document.PrinterSettings, 0);
        }

        [Fact]
        public void PclPagesStartFromTheDefaultsAndCustomPaperKeepsItsSize()
        {
            var settings = new PrinterSettings { PrinterName = StandInPrinters.Pcl };
            // PaperSize takes hundredths of an inch, so 850 by 1400 is 8.5 by 14 inches.
            settings.DefaultPageSettings.PaperSize = new PaperSize("Custom", 850, 1400);
            // PclComments makes the context write readable comments, which the regular expressions
            // below search. It is a shared setting, so it is turned off again in finally.
            Settings.Default.PclComments = true;
            string output;
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    IContext context = new PclContext(settings, stream, new PrintConfiguration(new BaseTheme("Vivid")));
                    context.BeginDocument();
                    // Each of the three pages must select the black brush afresh, which gives the
                    // three matches counted below.
                    for (int page = 0; page < 2; page++)
                    {
                        context.BeginPage();
                        context.FillRectangle(new RectangleF(10, 10, 20, 20));
                        context.EndPage();
                    }
                    context.BeginPage();
                    context.SelectStringAlignment(ContentAlignment.TopLeft);
                    // The empty string comes first as an edge case; only "A" is looked for in the
                    // output.
                    context.DrawString("", new RectangleF(100, 100, 200, 100));
                    context.DrawString("A", new RectangleF(100, 100, 200, 100));
                    context.EndPage();
                    context.EndDocument();
                    ((System.IDisposable)context).Dispose();
                    output = Encoding.ASCII.GetString(stream.ToArray());
                }
            }
            finally
            {
                Settings.Default.PclComments = false;
            }

            Assert.Equal(3, Regex.Matches(output, Regex.Escape("(SetBrushSource: \"Color [Black]\")")).Count);
            // 8.5 by 14 inches, in tenths of a millimetre.
            Assert.Contains(Encoding.ASCII.GetString(new byte[] { 0xD1, 0x6F, 0x08, 0xE4, 0x0D, 0xF8, 47 }), output);
            Match text = Regex.Match(output, "DrawString: \"A\" at \"\\{X=([0-9.]+)");
            Assert.True(text.Success);
            // The text starts near the rectangle's left edge at 100. The range leaves room for
            // spacing and rounding.
            Assert.InRange(double.Parse(text.Groups[1].Value, CultureInfo.InvariantCulture), 99, 110);
        }

        [Fact]
        public void ThemesOnlyPrinterPrintsThroughThePrintSystem()
        {
            Printer printer = StandInPrinters.Get(StandInPrinters.PostScript);
            PrintStrategy strategy = PrintStrategyFactory.CreatePrintStrategy(printer);
            Assert.IsType<PrintStrategyFactory.GuiPrintStrategy>(strategy);
            // A driver the factory does not know falls back to printing through the print system.
            Assert.IsType<PrintStrategyFactory.GuiPrintStrategy>(PrintStrategyFactory.CreatePrintStrategy(new Printer(printer.Name, "Unknown Driver")));

            StandInPrinters.Clear(printer.Name);
            strategy.Print(Document(printer), Coarse, new StandardPaletteRenderer(), new PrintConfiguration(new BaseTheme("Vivid")));

            Assert.StartsWith("%!PS", Encoding.ASCII.GetString(StandInPrinters.Output(printer.Name)));
        }

        [Fact]
        public void PaperTypesComeFromThePrinterAndTheChoiceSticks()
        {
            var settings = new PrinterSettings { PrinterName = StandInPrinters.Pcl };
            Assert.Equal(new[] { "Plain", "Transparency", "Glossy" }, System.Array.ConvertAll(PrinterHelper.PaperTypes(settings), t => t.TypeName));
            Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(PrinterHelper.PaperTypes(settings), t => t.RawKind));

            PrinterHelper.SetPaperTypeIndex(settings, 1);
            Assert.Equal(1, PrinterHelper.GetPaperTypeIndex(settings));
            Assert.Equal("Transparency", PrinterHelper.GetPaperType(settings).TypeName);
            // A negative index is ignored, and the earlier choice stays.
            PrinterHelper.SetPaperTypeIndex(settings, -1);
            Assert.Equal(1, PrinterHelper.GetPaperTypeIndex(settings));
            // Plain is restored for the tests that follow.
            PrinterHelper.SetPaperTypeIndex(settings, 0);
        }

        /// <summary>
        /// Each document gets fresh printer settings for the named printer.
        /// </summary>
        private static PrintDocument Document(Printer printer)
        {
            var document = new PrintDocument { DocumentName = "palette" };
            document.PrinterSettings = new PrinterSettings { PrinterName = printer.Name };
            return document;
        }
    }
}
