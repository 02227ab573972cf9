/*
 * Runs the wizard page that previews the controller's palette, lets the user pick a paper source
 * and type, and prints without blocking the UI. The page lifecycle hooks forward to the typed
 * Controller and do nothing when it is absent. A print click shows the marquee panel and calls
 * StartPrinting, which clears both flags and disables the Print button. The background worker then
 * calls Controller.Print, and the completion handler records success or shows the error before
 * StopPrinting re-enables printing and refreshes navigation. Next is allowed only after a print
 * has finished without error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Vellelor.Palettes;
using Vellelor.Utilities;
using Vellelor.Wizards;

namespace Vellelor.Logic.Pages
{
    public partial class PrintPalette : Page
    {
        /// <summary>
        /// Both flags are false from StartPrinting until the worker completes, and OnCanNext
        /// requires both to be true.
        /// </summary>
        private bool isPrintingDone;
        private bool isPrintingSuccessful;

        #region Page Methods

        public PrintPalette()
        {
            InitializeComponent();
        }

        protected override void OnSetup(EventArgs e)
        {
            if (Controller != null)
                Controller.SetupPrintPalette();
        }

        protected override void OnActivate(EventArgs e)
        {
            if (Controller != null)
            {
                // This only hides the progress panel; the print flags are kept, so a successful
                // earlier print still allows Next on re-entry.
                panelPrinting.Visible = false;

                // This is called before the palette, renderer and paper lists below are read from
                // the controller.
                Controller.UpdatePrintPalette();
                palette.Palette = Controller.Palette;
                palette.Renderer = Controller.Renderer;

                // The designer binds SelectedIndex to Controller.PaperSourceIndex; an empty array
                // leaves the combo disabled rather than showing an empty list.
                comboPaperSource.BeginUpdate();
                comboPaperSource.DataSource = Controller.PaperSources;
                comboPaperSource.Enabled = (Controller.PaperSources.Length > 0);
                comboPaperSource.EndUpdate();

                comboPaperType.BeginUpdate();
                comboPaperType.DataSource = Controller.PaperTypes;
                comboPaperType.Enabled = (Controller.PaperTypes.Length > 0);
                comboPaperType.EndUpdate();
            }
        }

        protected override void OnCommit(EventArgs e)
        {
            if (Controller != null)
                Controller.CommitPrintPalette();
        }

        protected override void OnRollback(EventArgs e)
        {
            if (Controller != null)
                Controller.RollbackPrintPalette();
        }

        protected override void OnCanNext(CanEventArgs e)
        {
            e.Can = (isPrintingDone && isPrintingSuccessful);
        }

        #endregion

        #region Controller Stuff

        /// <summary>
        /// This hides the base property with a cast, so it yields null when the base controller is
        /// missing or of another type, hence the null checks.
        /// </summary>
        private new Controller Controller
        {
            get { return base.Controller as Controller; }
        }

        private void buttonSetup_Click(object sender, EventArgs e)
        {
            if (Controller != null)
                Controller.ShowPrintingPreferences();
        }

        #endregion

        #region Tooltips

        private void palette_HoveredCellChanged(object sender, CellEventArgs e)
        {
            // An empty string for a disallowed cell clears the tooltip; the invariant culture
            // keeps the number format fixed across locales.
            string tooltip = string.Empty;

            if (palette.Palette.IsCellAllowed(e.Cell))
            {
                Color color = palette.Palette[e.Cell].Color;
                HlsColor hlsColor = HlsColor.FromColor(color);

                tooltip = string.Format(CultureInfo.InvariantCulture,
                                        "RGB({0},{1},{2})\nHLS({3}°,{4}%,{5}%)",
                                        color.R,
                                        color.G,
                                        color.B,
                                        (int)Math.Round(hlsColor.Hue),
                                        (int)Math.Round(hlsColor.Lightness * 100),
                                        (int)Math.Round(hlsColor.Saturation * 100));
            }

            // The tooltip is reassigned only when the text changes, so repeated hover events over
            // one cell don't reset the shown tip.
            if (toolTip.GetToolTip(sender as Control) != tooltip)
                toolTip.SetToolTip(sender as Control, tooltip);
        }

        private void palette_MouseEnter(object sender, EventArgs e)
        {
            // The ToolTip is shared with the buttons and combos, so balloon styling is switched on
            // only while over the palette and undone on MouseLeave.
            toolTip.IsBalloon = true;
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            toolTip.ToolTipTitle = "Color value:";
        }

        private void palette_MouseLeave(object sender, EventArgs e)
        {
            toolTip.IsBalloon = false;
            toolTip.ToolTipIcon = ToolTipIcon.None;
            toolTip.ToolTipTitle = string.Empty;
        }

        #endregion

        #region Printing (Async)

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            panelPrinting.Visible = true;
            StartPrinting();
        }

        private void ResetPrinting()
        {
            isPrintingDone = false;
            isPrintingSuccessful = false;
        }

        private void StartPrinting()
        {
            ResetPrinting();
            // A failure shown by an earlier print no longer applies, and Next waits for this one.
            labelError.Visible = false;
            if (Controller != null)
                Controller.UpdateNavigation();

            // The button stays disabled while the worker runs, which keeps RunWorkerAsync from
            // being called while it is busy.
            buttonPrint.Enabled = false;

            progress.Value = progress.Minimum;
            progress.Style = ProgressBarStyle.Marquee;

            backgroundWorker.RunWorkerAsync();
        }

        private void StopPrinting()
        {
            isPrintingDone = true;

            progress.Value = progress.Maximum;
            progress.Style = ProgressBarStyle.Blocks;

            buttonPrint.Enabled = true;

            if (Controller != null)
                Controller.UpdateNavigation();
        }

        #region Asynchronous Operations

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread; an exception thrown by Print is caught by
            // BackgroundWorker and arrives as e.Error in the completion handler.
            Controller.Print();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            isPrintingSuccessful = (e.Error == null);

            // On success the panel stays visible and StopPrinting fills the bar; on failure the
            // panel is hidden and the exception message is shown.
            if (!isPrintingSuccessful)
            {
                labelError.Text = e.Error.Message;
                labelError.Visible = true;

                panelPrinting.Visible = false;
            }

            StopPrinting();
        }

        #endregion

        #endregion
    }
}
