using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Vellelor.Logic;
using Vellelor.Palettes;
using Vellelor.Properties;
using Vellelor.Utilities;
using Xunit;

namespace Vellelor.Tests
{
    /// <summary>
    /// Sharing the printers collection with ThemeStoreTests keeps the two classes from running at
    /// the same time against the same queues and settings.
    /// </summary>
    [Collection("printers")]
    public class WizardTests
    {
        public WizardTests()
        {
            TestFolders.Use();
        }

        [Fact]
        public void StepsFromWelcomeToSelectColor()
        {
            // Set explicitly because another test in this class turns the welcome page off.
            Settings.Default.ShowWelcomePage = true;
            using (var wizard = new WizardDriver())
            {
                Assert.Equal("pageWelcome", wizard.Page);
                Assert.False(wizard.CanBack);
                wizard.Next();
                Assert.Equal("pageSelectPrinter", wizard.Page);
                Assert.Contains(wizard.Controller.Printers, p => p.Name == StandInPrinters.Pcl && p.Driver == "Vellelor PCL XL Color");

                wizard.ToSelectTheme(StandInPrinters.Pcl);
                Assert.Equal("pageSelectTheme", wizard.Page);
                // Choosing a printer and moving on must record that printer's name in settings.
                Assert.Equal(StandInPrinters.Pcl, Settings.Default.PrinterHistory);
                // Four base themes for the PCL driver, the same count ThemeStoreTests expects for
                // the PostScript driver.
                Assert.Equal(4, wizard.Get<ComboBox>("comboBaseTheme").Items.Count);
                Assert.True(wizard.Get<RadioButton>("radioCreate").Checked);

                wizard.Next();
                Assert.Equal("pageSelectColor", wizard.Page);
                // Next stays disabled until a source colour has been entered.
                Assert.False(wizard.CanNext);
                wizard.Get<NumericUpDown>("numericRed").Value = 200;
                wizard.Get<NumericUpDown>("numericGreen").Value = 40;
                wizard.Get<NumericUpDown>("numericBlue").Value = 40;
                // Each NumericUpDown change must reach Controller.SourceColor without a Validate
                // call.
                Assert.Equal(Color.FromArgb(200, 40, 40), wizard.Controller.SourceColor);
                Assert.True(wizard.CanNext);

                // (200, 40, 40) enabled Next, but (200, 195, 195) must disable it again and show
                // the warning label.
                wizard.Get<NumericUpDown>("numericGreen").Value = 195;
                wizard.Get<NumericUpDown>("numericBlue").Value = 195;
                Assert.False(wizard.CanNext);
                Assert.True(wizard.Get<Label>("labelWarning").Visible);
            }
        }

        [Fact]
        public void StartsAtSelectPrinterWhenTheWelcomePageIsOff()
        {
            // Restored in finally so that a failed assertion does not leave the welcome page off
            // for the tests that follow.
            Settings.Default.ShowWelcomePage = false;
            try
            {
                using (var wizard = new WizardDriver())
                    Assert.Equal("pageSelectPrinter", wizard.Page);
            }
            finally
            {
                Settings.Default.ShowWelcomePage = true;
            }
        }

        [Fact]
        public void NewThemesAreNamedAfterTheFirstFreeNumber()
        {
            Printer printer = new Printer(StandInPrinters.PostScript, "Vellelor PostScript Color");
            // Every saved theme on this printer is removed first, because the suggested name
            // depends on which names are already taken.
            foreach (string name in new ThemeEnumerator(printer).Enumerate())
                ThemeSerializer.Remove(printer, name);
            using (var wizard = new WizardDriver())
            {
                wizard.ToSelectTheme(printer.Name).Next();
                // With no themes saved, the suggestion is Logo1. After Logo1 is saved, a fresh
                // wizard suggests Logo2.
                Assert.Equal("Logo1", wizard.Controller.ThemeName);
            }
            ThemeSerializer.Serialize(new Theme(printer, "Vivid", "Logo1", new Replacement[0], ColorTransformSettings.DefaultSettings));
            using (var wizard = new WizardDriver())
            {
                wizard.ToSelectTheme(printer.Name).Next();
                Assert.Equal("Logo2", wizard.Controller.ThemeName);
            }
            // Removed so the printer's theme list is left empty again.
            ThemeSerializer.Remove(printer, "Logo1");
        }

        [Theory]
        [InlineData(1, true, false)]
        [InlineData(2, true, true)]
        [InlineData(3, false, true)]
        public void ReplacementRulesFollowTheCount(int count, bool canAdd, bool canDelete)
        {
            Printer printer = new Printer(StandInPrinters.PostScript, "Vellelor PostScript Color");
            Color[] sources = { Color.FromArgb(200, 40, 40), Color.FromArgb(40, 40, 200), Color.FromArgb(40, 200, 40) };
            var replacements = new Replacement[count];
            for (int i = 0; i < count; i++)
                replacements[i] = new Replacement(sources[i], sources[i]);
            ThemeSerializer.Serialize(new Theme(printer, "Vivid", "Rules", replacements, ColorTransformSettings.DefaultSettings));
            // Records "Rules" as the last existing theme used. This is the only theme selection
            // the test makes before choosing Modify.
            Settings.Default.ExistingThemeHistory = "Rules";
            using (var wizard = new WizardDriver())
            {
                wizard.ToSelectTheme(printer.Name);
                wizard.Get<RadioButton>("radioModify").Checked = true;
                wizard.Next();
                Assert.Equal("pageModifyTheme", wizard.Page);
                Assert.Equal(count, wizard.Controller.Replacements.Count);
                Assert.Equal(canAdd, wizard.Get<RadioButton>("radioAdd").Enabled);
                Assert.Equal(canDelete, wizard.Get<RadioButton>("radioDelete").Enabled);
                // AddReplacement must start out true exactly when the Add option is enabled.
                Assert.Equal(canAdd, wizard.Controller.AddReplacement);

                wizard.Get<RadioButton>("radioModify").Checked = true;
                // An index of -1 means no replacement is picked, so Next is disabled. Picking the
                // last replacement enables Next, and Select Color then opens with that
                // replacement's source colour.
                wizard.Controller.ReplacementIndex = -1;
                Assert.False(wizard.CanNext);
                wizard.Controller.ReplacementIndex = count - 1;
                Assert.True(wizard.CanNext);
                wizard.Next();
                Assert.Equal("pageSelectColor", wizard.Page);
                Assert.Equal(sources[count - 1], wizard.Controller.SourceColor);
            }
            ThemeSerializer.Remove(printer, "Rules");
        }

        [Fact]
        public void BackRestoresWhatTheStepsChanged()
        {
            using (var wizard = new WizardDriver())
            {
                // ToSelectTheme followed by Next reaches Select Color with Create still selected.
                wizard.ToSelectTheme(StandInPrinters.PostScript).Next();
                wizard.Get<NumericUpDown>("numericRed").Value = 200;
                wizard.Get<NumericUpDown>("numericGreen").Value = 40;
                wizard.Get<NumericUpDown>("numericBlue").Value = 40;
                // The first Back must clear SourceColor but keep the AddTheme flag set on Select
                // Theme. The second Back must clear AddTheme too and leave the controller
                // unmodified.
                wizard.Back();
                Assert.Equal("pageSelectTheme", wizard.Page);
                Assert.True(wizard.Controller.SourceColor.IsEmpty);
                Assert.True(wizard.Controller.AddTheme);
                wizard.Back();
                Assert.Equal("pageSelectPrinter", wizard.Page);
                Assert.False(wizard.Controller.AddTheme);
                Assert.False(wizard.Controller.IsModified);
            }
        }

        [Fact]
        public void PreviewBoxClipsAChildAddedLaterToItsTornOutline()
        {
            using (var form = new Form())
            {
                var box = new PreviewBox { Bounds = new Rectangle(0, 0, 100, 80) };
                form.Controls.Add(box);
                form.Show();
                // The box is painted once before the child exists, so the clipping checked below
                // has to be applied when the child is added later.
                box.Refresh();
                var child = new Panel { Bounds = new Rectangle(60, 10, 60, 20) };
                box.Controls.Add(child);
                box.Refresh();

                // The right edge is torn, so it runs 5 pixels in from where the straight one ran.
                Assert.True(child.Region.IsVisible(10, 5));
                // Region coordinates are relative to the child. (36, 2) is x = 96 in the box, only
                // 4 pixels from its edge at 100, so it falls in the torn band. (10, 5) is x = 70,
                // well inside.
                Assert.False(child.Region.IsVisible(36, 2));
            }
        }

        [Fact]
        public void PaletteControlPassesMouseButtonsOnWhenNothingCanBeSelected()
        {
            // With Selectable false, nothing can be picked, yet the control must still raise its
            // MouseDown and MouseUp events.
            using (var control = new PaletteControl { Selectable = false })
            {
                int pressed = 0, released = 0;
                control.MouseDown += delegate { pressed++; };
                control.MouseUp += delegate { released++; };
                var e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                // OnMouseDown and OnMouseUp are protected, so they are reached by reflection
                // through Control. Invoke dispatches virtually, so any PaletteControl override is
                // the one that runs.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
                // Each event must fire exactly once: neither swallowed nor raised twice.
                Assert.Equal(1, pressed);
                Assert.Equal(1, released);
            }
        }
    }
}
