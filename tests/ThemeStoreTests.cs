using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Vellelor.Logic;
using Xunit;

namespace Vellelor.Tests
{
    [Collection("printers")]
    public class ThemeStoreTests
    {
        public ThemeStoreTests()
        {
            // Touching TestFolders runs its static constructor, which points XDG_CONFIG_HOME at
            // this run's folder before any theme is written.
            TestFolders.Use();
        }

        [Fact]
        public void SavedThemeReadsBackAndSendsItsColourTableToThePclPrinter()
        {
            Printer printer = StandInPrinters.Get(StandInPrinters.Pcl);
            var settings = new ColorTransformSettings { Blending = 0.75, ConstHue = true };
            var replacement = new Replacement(Color.FromArgb(200, 40, 40), Color.FromArgb(220, 30, 50));
            // The queue is cleared before saving so that Output returns just the job this save
            // sends.
            StandInPrinters.Clear(printer.Name);

            ThemeSerializer.Serialize(new Theme(printer, "Vivid", "Store1", new[] { replacement }, settings));

            Theme theme = ThemeSerializer.Deserialize(printer, "Store1");
            Assert.Equal("Vivid", theme.BaseTheme);
            Assert.Equal("Store1", theme.Name);
            Assert.Equal(replacement.SourceColor.ToArgb(), theme.Replacements[0].SourceColor.ToArgb());
            Assert.Equal(replacement.TargetColor.ToArgb(), theme.Replacements[0].TargetColor.ToArgb());
            Assert.Equal(0.75, theme.ColorTransformSettings.Blending);
            Assert.True(theme.ColorTransformSettings.ConstHue);
            Assert.Contains("Store1", new ThemeEnumerator(printer).Enumerate());
            // A saved theme is expected as <name>.cxf under Vellelor/Themes/<printer> in the
            // application data folder, with its base theme written as a text line.
            string cxf = Path.Combine(TestFolders.ApplicationData, "Vellelor", "Themes", printer.Name, "Store1.cxf");
            Assert.Contains("Color Rendering Treatment =Vivid", File.ReadAllText(cxf));
            string pjl = Encoding.ASCII.GetString(StandInPrinters.Output(printer.Name));
            Assert.StartsWith("@PJL SET CUSTOMCOLOR = \"", pjl);
            // Split('\n') yields one more piece than there are separators, so subtracting 1 counts
            // newline characters; the job must contain exactly 867 of them.
            Assert.Equal(867, pjl.Split('\n').Length - 1);

            ThemeSerializer.Remove(printer, "Store1");
            Assert.DoesNotContain("Store1", new ThemeEnumerator(printer).Enumerate());
            Assert.False(File.Exists(cxf));
        }

        [Fact]
        public void EnumeratorsListThePrintersThemes()
        {
            // These printers are built by hand rather than enumerated, so no queue is needed. Only
            // the driver name differs between them, and the unknown driver gets no base themes and
            // no saved themes.
            Printer known = new Printer("EnumeratorPrinter", "Vellelor PostScript Color");
            Printer unknown = new Printer("EnumeratorPrinter2", "Unknown Driver");
            var settings = ColorTransformSettings.DefaultSettings;
            ThemeSerializer.Serialize(new Theme(known, "Photo", "b", new Replacement[0], settings));
            // The themes are saved as "b" then "A" but must be listed as "A", "b". "A" sorts first
            // whether the comparison is ordinal or ignores case.
            ThemeSerializer.Serialize(new Theme(known, "Photo", "A", new Replacement[0], settings));

            Assert.Equal(new[] { "ScreenMatch", "Vivid", "Photo", "AdobeRGB" },
                System.Array.ConvertAll(new BaseThemeEnumerator(known).Enumerate(), t => t.Id));
            // A base theme's Id and display Name can differ: "AdobeRGB" is shown as "Adobe RGB".
            Assert.Equal("Adobe RGB", new BaseThemeEnumerator(known).Enumerate()[3].Name);
            Assert.Empty(new BaseThemeEnumerator(unknown).Enumerate());
            Assert.Equal(new[] { "A", "b" }, new ThemeEnumerator(known).Enumerate());
            Assert.Empty(new ThemeEnumerator(unknown).Enumerate());
        }

        [Fact]
        public void HistoryUndoesInReverseOrderAndIgnoresAnEmptyPop()
        {
            var undone = new List<string>();
            var history = new History();
            history.Push("first", () => undone.Add("first"));
            history.Push("second", () => undone.Add("second"));

            // The third Pop runs on an empty history and must do nothing and not throw.
            history.Pop();
            history.Pop();
            history.Pop();
            Assert.Equal(new[] { "second", "first" }, undone);

            history.Push("third", () => undone.Add("third"));
            // Clear drops "third" without running its undo action, so the Pop that follows adds
            // nothing and the count stays at 2.
            history.Clear();
            history.Pop();
            Assert.Equal(2, undone.Count);
        }
    }
}
