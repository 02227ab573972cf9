/*
 * A wizard page where the user names the theme to save. The combo box text is two-way bound to
 * Controller.ThemeName, and its list is filled from Controller.ExistingThemes each time the page
 * activates. Each wizard lifecycle override forwards to a matching Controller method, but only
 * when the base controller is a Controller. Keystrokes that would make an invalid name are
 * dropped, and the red warning label shows while the text exactly matches an existing theme.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellelor.Wizards;
using Vellelor.Utilities;
using Vellelor.FileLocations;

namespace Vellelor.Logic.Pages
{
    public class SaveTheme : Page
    {
        #region Construction

        public SaveTheme()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaveTheme));
            this.header = new Header();
            this.groupTheme = new GroupBox();
            this.comboTheme = new BetterComboBox();
            this.panel = new Panel();
            this.labelWarning = new Label();
            this.groupTheme.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.Color.Transparent;
            this.header.CausesValidation = false;
            resources.ApplyResources(this.header, "header");
            this.header.Image = global::Vellelor.Properties.Resources.Header_Logo;
            this.header.Name = "header";
            this.header.TabStop = false;
            // 
            // groupTheme
            // 
            resources.ApplyResources(this.groupTheme, "groupTheme");
            this.groupTheme.Controls.Add(this.comboTheme);
            this.groupTheme.Name = "groupTheme";
            this.groupTheme.TabStop = false;
            // 
            // comboTheme
            // 
            resources.ApplyResources(this.comboTheme, "comboTheme");
            this.comboTheme.DataBindings.Add(new System.Windows.Forms.Binding("Text", this, "Controller.ThemeName", true));
            this.comboTheme.Name = "comboTheme";
            this.comboTheme.KeyPress += comboTheme_KeyPress;
            this.comboTheme.TextChanged += comboTheme_TextChanged;
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.labelWarning);
            this.panel.Controls.Add(this.groupTheme);
            this.panel.Name = "panel";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.labelWarning.Name = "labelWarning";
            // 
            // SaveTheme
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.header);
            this.Header = this.header;
            this.Name = "SaveTheme";
            this.Panel = this.panel;
            this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Tag = "P_SaveTheme";
            this.groupTheme.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private Header header;
        private GroupBox groupTheme;
        private Panel panel;
        private Label labelWarning;
        private BetterComboBox comboTheme;

        #endregion

        #region Overrides

        protected override void OnSetup(EventArgs e)
        {
            if (Controller != null)
            {
                Controller.SetupSaveTheme();
            }
        }

        /// <summary>
        /// The controller is updated first, so the list bound below and the warning check both read
        /// ExistingThemes after that update.
        /// </summary>
        protected override void OnActivate(EventArgs e)
        {
            if (Controller != null)
            {
                Controller.UpdateSaveTheme();
                // BeginUpdate and EndUpdate hold back redrawing while the whole list is replaced
                // at once.
                this.comboTheme.BeginUpdate();
                this.comboTheme.DataSource = Controller.ExistingThemes;
                this.comboTheme.EndUpdate();
                UpdateOverwrittenLabel();
            }
        }

        protected override void OnNext(StepEventArgs e)
        {
            if (Controller != null)
            {
                Controller.NextAfterSaveTheme(e);
            }
        }

        protected override void OnCommit(EventArgs e)
        {
            if (Controller != null)
            {
                Controller.CommitSaveTheme();
            }
        }

        protected override void OnRollback(EventArgs e)
        {
            if (Controller != null)
            {
                Controller.RollbackSaveTheme();
            }
        }

        #endregion

        #region Utility

        /// <summary>
        /// Hides the base property behind a cast. It yields null when the base controller is
        /// missing or of another type, which is why every handler checks it first.
        /// </summary>
        private new Controller Controller { get { return base.Controller as Controller; } }

        private void comboTheme_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar))
            {
                // KeyPress fires before the text changes, so the candidate replaces the selection
                // with the key. For example, "Dark" with "ar" selected plus 'x' gives "Dxk".
                // Control keys such as Backspace skip this check.
                string newText = comboTheme.Text.Remove(comboTheme.SelectionStart, comboTheme.SelectionLength).Insert(comboTheme.SelectionStart, e.KeyChar.ToString());

                if (Controller != null)
                {
                    // Setting Handled drops the keystroke, so the text is left as it was when the
                    // controller rejects the name.
                    e.Handled = !Controller.IsThemeNameValid(newText);
                }
            }
        }

        private void comboTheme_TextChanged(object sender, EventArgs e)
        {
            UpdateOverwrittenLabel();
        }

        private void UpdateOverwrittenLabel()
        {
            if (Controller != null)
            {
                // Array.Exists stops at the first match; comparison is exact and case-sensitive,
                // so "dark" does not match "Dark".
                bool exists = Array.Exists(Controller.ExistingThemes, CreateThemeNamePredicate(comboTheme.Text));
                this.labelWarning.Visible = exists;
            }
        }


        /// <summary>
        /// The delegate captures name, so Array.Exists can test each entry with ordinal string
        /// equality.
        /// </summary>
        private static Predicate<string> CreateThemeNamePredicate(string name)
        {
            return delegate(string existingName)
            {
                return (existingName == name);
            };
        }

        #endregion
    }
}
