/*
 * A wizard page where the user either creates a theme from a base theme or modifies or deletes an
 * existing one. Each lifecycle hook forwards to the page's controller, but only when that
 * controller is a Logic.Controller; the radio buttons and combo boxes are data-bound to its
 * properties. On activation the controller refreshes its state first, and then both combo lists
 * are refilled from it. radioCreate sits in panel while the other two radios sit in groupModify,
 * so WinForms does not group them; radio_CheckedChanged keeps them mutually exclusive by hand.
 */
namespace Vellelor.Logic.Pages
{
    using System;
    using System.Windows.Forms;

    using Wizards;

    public class SelectTheme : Page
    {
        // Protected Methods - Disposing

        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal releases the container, which owns the tooltip.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        // The designer's requirements make this procedure cumbersome to edit by hand
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTheme));
            this.header = new Vellelor.Wizards.Header();
            this.panel = new System.Windows.Forms.Panel();
            this.groupModify = new System.Windows.Forms.GroupBox();
            this.labelCustomTheme = new System.Windows.Forms.Label();
            this.radioDelete = new System.Windows.Forms.RadioButton();
            this.radioModify = new System.Windows.Forms.RadioButton();
            this.comboExistingTheme = new Vellelor.Utilities.BetterComboBox();
            this.radioCreate = new System.Windows.Forms.RadioButton();
            this.comboBaseTheme = new Vellelor.Utilities.BetterComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel.SuspendLayout();
            this.groupModify.SuspendLayout();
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
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.groupModify);
            this.panel.Controls.Add(this.radioCreate);
            this.panel.Controls.Add(this.comboBaseTheme);
            this.panel.Name = "panel";
            // 
            // groupModify
            // 
            this.groupModify.Controls.Add(this.labelCustomTheme);
            this.groupModify.Controls.Add(this.radioDelete);
            this.groupModify.Controls.Add(this.radioModify);
            this.groupModify.Controls.Add(this.comboExistingTheme);
            resources.ApplyResources(this.groupModify, "groupModify");
            this.groupModify.Name = "groupModify";
            this.groupModify.TabStop = false;
            // 
            // labelCustomTheme
            // 
            resources.ApplyResources(this.labelCustomTheme, "labelCustomTheme");
            this.labelCustomTheme.Name = "labelCustomTheme";
            // 
            // radioDelete
            // 
            resources.ApplyResources(this.radioDelete, "radioDelete");
            this.radioDelete.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.DeleteTheme", true));
            this.radioDelete.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "Controller.CanDeleteTheme", true));
            this.radioDelete.Name = "radioDelete";
            this.radioDelete.TabStop = true;
            this.toolTip.SetToolTip(this.radioDelete, resources.GetString("radioDelete.ToolTip"));
            this.radioDelete.UseVisualStyleBackColor = true;
            this.radioDelete.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // radioModify
            // 
            resources.ApplyResources(this.radioModify, "radioModify");
            this.radioModify.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.ModifyTheme", true));
            this.radioModify.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "Controller.CanModifyTheme", true));
            this.radioModify.Name = "radioModify";
            this.radioModify.TabStop = true;
            this.toolTip.SetToolTip(this.radioModify, resources.GetString("radioModify.ToolTip"));
            this.radioModify.UseVisualStyleBackColor = true;
            this.radioModify.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // comboExistingTheme
            // 
            resources.ApplyResources(this.comboExistingTheme, "comboExistingTheme");
            this.comboExistingTheme.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", this, "Controller.ExistingThemeIndex", true));
            this.comboExistingTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExistingTheme.FormattingEnabled = true;
            this.comboExistingTheme.Name = "comboExistingTheme";
            this.toolTip.SetToolTip(this.comboExistingTheme, resources.GetString("comboExistingTheme.ToolTip"));
            // 
            // radioCreate
            // 
            resources.ApplyResources(this.radioCreate, "radioCreate");
            this.radioCreate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.AddTheme", true));
            this.radioCreate.Name = "radioCreate";
            this.radioCreate.TabStop = true;
            this.toolTip.SetToolTip(this.radioCreate, resources.GetString("radioCreate.ToolTip"));
            this.radioCreate.UseVisualStyleBackColor = true;
            this.radioCreate.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // comboBaseTheme
            // 
            resources.ApplyResources(this.comboBaseTheme, "comboBaseTheme");
            this.comboBaseTheme.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", this, "Controller.BaseThemeIndex", true));
            this.comboBaseTheme.DisplayMember = "Name";
            this.comboBaseTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBaseTheme.FormattingEnabled = true;
            this.comboBaseTheme.Name = "comboBaseTheme";
            this.toolTip.SetToolTip(this.comboBaseTheme, resources.GetString("comboBaseTheme.ToolTip"));
            this.toolTip.ShowAlways = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.header);
            this.Header = this.header;
            this.Name = "SelectTheme";
            this.Panel = this.panel;
            this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Tag = "P_SelectTheme";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.groupModify.ResumeLayout(false);
            this.groupModify.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        // Constructors

        public SelectTheme()
        {
            this.InitializeComponent();
        }


        // Protected Methods

        protected override void OnSetup(System.EventArgs e)
        {
            // The cast in the Controller property yields null for any other controller type, so
            // each hook then does nothing.
            if (this.Controller != null)
                this.Controller.SetupSelectTheme();
        }

        protected override void OnActivate(EventArgs e)
        {
            if (this.Controller != null)
            {
                // The controller is refreshed before its lists are read, so the combos show the
                // current theme sets.
                this.Controller.UpdateSelectTheme();

                // BeginUpdate and EndUpdate suppress repainting while the list is replaced; an
                // empty list leaves the combo disabled.
                comboBaseTheme.BeginUpdate();
                comboBaseTheme.DataSource = this.Controller.BaseThemes;
                comboBaseTheme.Enabled = this.Controller.BaseThemes.Length > 0;
                comboBaseTheme.EndUpdate();

                comboExistingTheme.BeginUpdate();
                comboExistingTheme.DataSource = this.Controller.ExistingThemes;
                comboExistingTheme.Enabled = this.Controller.ExistingThemes.Length > 0;
                comboExistingTheme.EndUpdate();
            }
        }

        /// <summary>
        /// The step arguments go to the controller, which decides the move from this page.
        /// </summary>
        protected override void OnNext(StepEventArgs e)
        {
            if (this.Controller != null)
                this.Controller.NextAfterSelectTheme(e);
        }

        protected override void OnCommit(EventArgs e)
        {
            if (this.Controller != null)
                this.Controller.CommitSelectTheme();
        }

        protected override void OnRollback(EventArgs e)
        {
            if (this.Controller != null)
                this.Controller.RollbackSelectTheme();
        }


        // Private Properties

        private new Logic.Controller Controller { get { return base.Controller as Logic.Controller; } }
        // Expose the hosting controller under a specific type.

        private void radio_CheckedChanged(Object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            // The other radios being cleared below re-enter this handler, but their Checked is
            // false, so they are ignored.
            if (radioButton != null && radioButton.Checked)
            {
                // Bindings default to writing on validation; WriteValue pushes the button's bound
                // values to the controller at once.
                foreach (Binding binding in radioButton.DataBindings)
                    binding.WriteValue();

                // The buttons live in different containers, so the other two are cleared here
                // instead of automatically.
                if (this.radioCreate != radioButton)
                    this.radioCreate.Checked = false;

                if (this.radioModify != radioButton)
                    this.radioModify.Checked = false;

                if (this.radioDelete != radioButton)
                    this.radioDelete.Checked = false;
            }
        }


        // Member Variables
        System.ComponentModel.IContainer components;
        private Vellelor.Wizards.Header header;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.RadioButton radioCreate;
        private System.Windows.Forms.RadioButton radioModify;
        private System.Windows.Forms.RadioButton radioDelete;
        private System.Windows.Forms.GroupBox groupModify;
        private System.Windows.Forms.Label labelCustomTheme;
        private System.Windows.Forms.ToolTip toolTip;
        private Vellelor.Utilities.BetterComboBox comboBaseTheme;
        private Vellelor.Utilities.BetterComboBox comboExistingTheme;
    }
}
