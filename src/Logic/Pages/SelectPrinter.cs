/*
 * Lets the user choose one of the printers the controller found. Activation binds the combo box to
 * Controller.Printers, and the combo's SelectedIndex is bound to Controller.PrinterIndex, so the
 * choice is written straight to the controller. Setup, the Next check and Commit are handed to the
 * logic controller.
 */
using System;
using System.Windows.Forms;
using Vellelor.Wizards;

namespace Vellelor.Logic.Pages
{
  /// <summary>
  /// Wizard page where the user picks the printer; the choice is kept in Controller.PrinterIndex.
  /// </summary>
  public class SelectPrinter : Vellelor.Wizards.Page
  {
    public SelectPrinter()
    {
      InitializeComponent();
    }
    protected override void OnSetup(EventArgs e)
    {
      if(Controller != null)
        Controller.SetupSelectPrinter();
    }
    /// <summary>
    /// The list is filled from the printers found on setup; without printers it is disabled.
    /// </summary>
    protected override void OnActivate(EventArgs e)
    {
      if(Controller != null)
      {
        // BeginUpdate and EndUpdate hold off repainting while the data source is swapped; with an
        // empty printer array the box is disabled so nothing can be picked.
        comboPrinter.BeginUpdate();
        comboPrinter.DataSource = Controller.Printers;
        comboPrinter.Enabled = Controller.Printers.Length > 0;
        comboPrinter.EndUpdate();
      }
    }
    protected override void OnCanNext(CanEventArgs e)
    {
      if(Controller != null)
        e.Can = Controller.CanNextAfterSelectPrinter();
    }
    protected override void OnCommit(EventArgs e)
    {
      if(Controller != null)
        Controller.CommitSelectPrinter();
    }
    private new Controller Controller
    {
      get { return base.Controller as Controller; }
    }

    #region WinForm
    private System.ComponentModel.IContainer components = null;
    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectPrinter));
      this.header = new Vellelor.Wizards.Header();
      this.labelPrinter = new System.Windows.Forms.Label();
      this.comboPrinter = new Vellelor.Utilities.BetterComboBox();
      this.panel = new System.Windows.Forms.Panel();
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
      // labelPrinter
      // 
      resources.ApplyResources(this.labelPrinter, "labelPrinter");
      this.labelPrinter.Name = "labelPrinter";
      // 
      // comboPrinter
      // 
      resources.ApplyResources(this.comboPrinter, "comboPrinter");
      this.comboPrinter.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", this, "Controller.PrinterIndex", true));
      this.comboPrinter.DisplayMember = "Name";
      this.comboPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboPrinter.FormattingEnabled = true;
      this.comboPrinter.Name = "comboPrinter";
      // 
      // panel
      // 
      resources.ApplyResources(this.panel, "panel");
      this.panel.Controls.Add(this.labelPrinter);
      this.panel.Controls.Add(this.comboPrinter);
      this.panel.Name = "panel";
      // 
      // SelectPrinter
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel);
      this.Controls.Add(this.header);
      this.Header = this.header;
      this.Name = "SelectPrinter";
      this.Panel = this.panel;
      this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.Tag = "P_SelectPrinter";
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private Vellelor.Wizards.Header header;
    private System.Windows.Forms.Label labelPrinter;
    private Vellelor.Utilities.BetterComboBox comboPrinter;
    private System.Windows.Forms.Panel panel;
    #endregion
  }
}
