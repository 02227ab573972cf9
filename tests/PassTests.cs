using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Vellelor.Logic;
using Vellelor.Palettes;
using Xunit;

namespace Vellelor.Tests
{
    [Collection("printers")]
    public class PassTests
    {
        public PassTests()
        {
            // xUnit builds a new instance for each test, so this runs before every Fact.
            TestFolders.Use();
        }

        [Fact]
        public void AddModifyAndDeleteAThemeOnThePclPrinter()
        {
            Printer printer = StandInPrinters.Get(StandInPrinters.Pcl);
            Color matched;
            using (var wizard = new WizardDriver())
            {
                wizard.ToSelectTheme(printer.Name);
                wizard.Get<ComboBox>("comboBaseTheme").SelectedIndex = 3;
                wizard.Next();
                wizard.Get<NumericUpDown>("numericRed").Value = 200;
                wizard.Get<NumericUpDown>("numericGreen").Value = 40;
                wizard.Get<NumericUpDown>("numericBlue").Value = 40;
                wizard.Next();
                Assert.Equal("pagePrintPalette", wizard.Page);
                // Next stays disabled until a palette has been printed, as the assertion after
                // Print shows.
                Assert.False(wizard.CanNext);
                wizard.Get<ComboBox>("comboPaperType").SelectedIndex = 2;
                wizard.Get<ComboBox>("comboPaperSource").SelectedIndex = 1;
                wizard.Validate();
                // Output is cleared just before printing, so the byte searches below see only this
                // print job.
                StandInPrinters.Clear(printer.Name);
                wizard.Print();
                Assert.True(wizard.CanNext);
                byte[] coarse = StandInPrinters.Output(printer.Name);
                // IndexOf looks for the listed byte sequence in the captured output, and the
                // message names the setting that sequence is expected to carry.
                Assert.True(StandInPrinters.IndexOf(coarse, (byte)'s', (byte)'s', (byte)'y', 0xF8, 39) > 0, "glossy media type");
                Assert.True(StandInPrinters.IndexOf(coarse, 0xC0, 11, 0xF8, 120) > 0, "Adobe RGB colour treatment");
                Assert.True(StandInPrinters.IndexOf(coarse, 0xC0, 2, 0xF8, 38) > 0, "manual feed media source");

                wizard.Next();
                Assert.Equal("pageMatchColor", wizard.Page);
                Assert.False(wizard.CanNext);
                // Matching the marked cell enables Next. Answering No on the confirm page sends
                // the wizard back to printing with a second reference colour added, hence the
                // count of 2.
                wizard.Match(wizard.Controller.Palette.MarkedCell);
                Assert.True(wizard.CanNext);
                wizard.Next();
                Assert.Equal("pageConfirmColor", wizard.Page);
                wizard.Get<RadioButton>("radioNo").Checked = true;
                wizard.Next();
                Assert.Equal("pagePrintPalette", wizard.Page);
                Assert.Equal(2, wizard.Controller.Palette.ReferenceColors.Length);
                // Print and Next return the driver, so steps can be chained.
                wizard.Print().Next();
                Cell fine = wizard.Controller.Palette.MarkedCell;
                // The colour of the last matched cell is kept so it can be compared with the saved
                // target colour after the wizard is gone.
                matched = wizard.Controller.Palette[fine].Color;
                wizard.Match(fine).Next();
                Assert.Equal("pageSaveTheme", wizard.Page);
                Assert.Equal("Logo1", wizard.Get<ComboBox>("comboTheme").Text);
                wizard.Get<ComboBox>("comboTheme").Text = "Red Logo";
                wizard.Next();
                Assert.Equal("pageRepeatMatch", wizard.Page);
                // The theme is still unsaved on the repeat page. Leaving it forward clears
                // IsModified, and the output cleared just before lets the check after the using
                // block see only what saving sent.
                Assert.True(wizard.Controller.IsModified);
                StandInPrinters.Clear(printer.Name);
                wizard.Next();
                Assert.Equal("pageFinish", wizard.Page);
                Assert.False(wizard.Controller.IsModified);
            }
            Assert.StartsWith("@PJL SET CUSTOMCOLOR", Encoding.ASCII.GetString(StandInPrinters.Output(printer.Name)));
            Theme saved = ThemeSerializer.Deserialize(printer, "Red Logo");
            Assert.Equal("AdobeRGB", saved.BaseTheme);
            // The source colour is the RGB entered earlier, (200, 40, 40).
            Assert.Equal(Color.FromArgb(200, 40, 40).ToArgb(), saved.Replacements[0].SourceColor.ToArgb());
            Assert.Equal(matched.ToArgb(), saved.Replacements[0].TargetColor.ToArgb());

            using (var wizard = new WizardDriver())
            {
                wizard.ToSelectTheme(printer.Name);
                wizard.Get<RadioButton>("radioModify").Checked = true;
                wizard.Get<ComboBox>("comboExistingTheme").SelectedIndex = System.Array.IndexOf(wizard.Controller.ExistingThemes, "Red Logo");
                wizard.Next();
                wizard.Get<RadioButton>("radioAdd").Checked = true;
                wizard.Next();
                wizard.Get<NumericUpDown>("numericRed").Value = 40;
                wizard.Get<NumericUpDown>("numericGreen").Value = 40;
                wizard.Get<NumericUpDown>("numericBlue").Value = 200;
                wizard.Next().Print().Next();
                wizard.Match(wizard.Controller.Palette.MarkedCell).Next();
                // When modifying a theme, Yes is already selected on the confirm page.
                Assert.True(wizard.Get<RadioButton>("radioYes").Checked);
                wizard.Next();
                Assert.Equal("Red Logo", wizard.Get<ComboBox>("comboTheme").Text);
                // The name matches an existing theme, so a warning is shown, and saving adds a
                // second replacement rather than a new theme.
                Assert.True(wizard.Get<Label>("labelWarning").Visible);
                wizard.Next().Next();
                Assert.Equal("pageFinish", wizard.Page);
            }
            Assert.Equal(2, ThemeSerializer.Deserialize(printer, "Red Logo").Replacements.Length);

            using (var wizard = new WizardDriver())
            {
                wizard.ToSelectTheme(printer.Name);
                wizard.Get<RadioButton>("radioDelete").Checked = true;
                wizard.Get<ComboBox>("comboExistingTheme").SelectedIndex = System.Array.IndexOf(wizard.Controller.ExistingThemes, "Red Logo");
                wizard.Next();
                // In delete mode the wizard skips straight to the repeat page, whose label shows
                // the delete text. The two further steps end the wizard.
                Assert.Equal("pageRepeatMatch", wizard.Page);
                Assert.Contains("deleted", wizard.Get<Label>("labelInfo").Text);
                wizard.Next().Next();
                Assert.True(wizard.Form.IsDisposed || !wizard.Form.Visible);
            }
            Assert.DoesNotContain("Red Logo", new ThemeEnumerator(printer).Enumerate());
        }

        [Fact]
        public void ThemeNamesAndTargetCellsFollowTheRules()
        {
            using (var wizard = new WizardDriver())
            {
                Logic.Controller controller = wizard.Controller;
                Assert.True(controller.IsThemeNameValid("Red Logo-2_b"));
                Assert.False(controller.IsThemeNameValid("Red/Logo"));
                Assert.False(controller.IsThemeNameValid("a.b"));

                wizard.ToSelectTheme(StandInPrinters.PostScript).Next();
                wizard.Get<NumericUpDown>("numericRed").Value = 200;
                wizard.Get<NumericUpDown>("numericGreen").Value = 40;
                wizard.Get<NumericUpDown>("numericBlue").Value = 40;
                wizard.Next();
                // With SkipPrinting set, Print still lets the wizard move on to pageMatchColor.
                controller.SkipPrinting = true;
                wizard.Print().Next();
                Assert.Equal("pageMatchColor", wizard.Page);

                Palette palette = controller.Palette;
                Cell marked = palette.MarkedCell;
                controller.TargetColorCell = marked;
                Assert.Equal(palette[marked].Color, controller.TargetColor);
                // Row equal to NumberOfRows and column -2 lie outside the palette, and this cell
                // is ignored, so the marked cell stays selected.
                controller.TargetColorCell = new Cell(palette.NumberOfRows, -2);
                Assert.Equal(marked, controller.TargetColorCell);
                // A row of -1 is not simply ignored, since TargetColor becomes empty.
                controller.TargetColorCell = new Cell(-1, marked.Column);
                Assert.True(controller.TargetColor.IsEmpty);

                // Every unallowed cell is assigned in turn. The checks below show such a cell is
                // kept but gives no target colour, and Next stays disabled.
                for (int row = 0; row < palette.NumberOfRows; row++)
                    for (int column = 0; column < palette.NumberOfColumns; column++)
                        if (palette[row, column].IsUnallowed)
                            controller.TargetColorCell = new Cell(row, column);
                Assert.False(palette.IsCellAllowed(controller.TargetColorCell));
                Assert.True(controller.TargetColor.IsEmpty);
                Assert.False(controller.CanNextAfterMatchColor());
            }
        }
    }
}
