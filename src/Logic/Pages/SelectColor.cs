/*
 * Lets the user set the source colour in three spin boxes. Editing a box writes a new
 * Controller.SourceColor, refreshes the swatch bound to it and rechecks the warning. Activation
 * copies the controller's colour back into the boxes under the loading flag. Setup, the Next
 * check, Commit and Rollback are handed to the logic controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellelor.Wizards;

namespace Vellelor.Logic.Pages
{
  /// <summary>
  /// Wizard page where the user sets the source colour by its red, green and blue values; the
  /// swatch shows Controller.SourceColor, and a warning tells why no colour transform can be made
  /// from it.
  /// </summary>
  public class SelectColor : Vellelor.Wizards.Page
  {
    /// <summary>
    /// Set while the values are loaded from the controller, so loading them changes nothing.
    /// </summary>
    private bool loading;

    public SelectColor()
    {
      InitializeComponent();
    }
    protected override void OnSetup(EventArgs e)
    {
      if(Controller != null)
        Controller.SetupSelectColor();
    }
    /// <summary>
    /// The values show the controller's colour; with none chosen yet they keep what they had.
    /// </summary>
    protected override void OnActivate(EventArgs e)
    {
      if(Controller != null && !Controller.SourceColor.IsEmpty)
      {
        // Without this flag each assignment below would fire numeric_ValueChanged and write back a
        // half-updated colour, such as the new red with the old green and blue.
        loading = true;
        numericRed.Value = Controller.SourceColor.R;
        numericGreen.Value = Controller.SourceColor.G;
        numericBlue.Value = Controller.SourceColor.B;
        loading = false;
      }
      UpdateWarning();
    }
    protected override void OnCanNext(CanEventArgs e)
    {
      if(Controller != null)
        e.Can = Controller.CanNextAfterSelectColor();
    }
    protected override void OnCommit(EventArgs e)
    {
      if(Controller != null)
        Controller.CommitSelectColor();
    }
    protected override void OnRollback(EventArgs e)
    {
      if(Controller != null)
        Controller.RollbackSelectColor();
    }
    private new Controller Controller
    {
      get { return base.Controller as Controller; }
    }

    private void numeric_ValueChanged(object sender, EventArgs e)
    {
      if(Controller != null && !loading)
      {
        // The three-argument FromArgb gives an opaque colour; the casts stay in range because each
        // box's Maximum is 255.
        Controller.SourceColor = Color.FromArgb((int)numericRed.Value, (int)numericGreen.Value, (int)numericBlue.Value);
        // Pulls the new colour into the swatch's BackColor through its binding to
        // Controller.SourceColor.
        panelSwatch.DataBindings[0].ReadValue();
        UpdateWarning();
      }
    }

    /// <summary>
    /// The reason comes from the resources by the generator's message, or is the message itself.
    /// </summary>
    private void UpdateWarning()
    {
      Exception exception = null;
      // The warning shows only for a valid colour from which no transform can be made; a missing
      // controller or an invalid colour hides it.
      labelWarning.Visible = Controller != null && Controller.IsSourceColorValid() && !Controller.CanCreateColorTransform(out exception);
      if(exception != null)
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectColor));
        // For message X the text is looked up under labelWarning.X, and the raw message is shown
        // when no such resource exists; with no exception the text is left as it was.
        labelWarning.Text = resources.GetString("labelWarning." + exception.Message) ?? exception.Message;
      }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectColor));
      this.header = new Vellelor.Wizards.Header();
      this.labelColor = new System.Windows.Forms.Label();
      this.labelRed = new System.Windows.Forms.Label();
      this.labelGreen = new System.Windows.Forms.Label();
      this.labelBlue = new System.Windows.Forms.Label();
      this.numericRed = new System.Windows.Forms.NumericUpDown();
      this.numericGreen = new System.Windows.Forms.NumericUpDown();
      this.numericBlue = new System.Windows.Forms.NumericUpDown();
      this.panelSwatch = new System.Windows.Forms.Panel();
      this.labelWarning = new System.Windows.Forms.Label();
      this.panel = new System.Windows.Forms.Panel();
      ((System.ComponentModel.ISupportInitialize)(this.numericRed)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericGreen)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericBlue)).BeginInit();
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
      // labelColor
      // 
      resources.ApplyResources(this.labelColor, "labelColor");
      this.labelColor.Name = "labelColor";
      // 
      // labelRed
      // 
      resources.ApplyResources(this.labelRed, "labelRed");
      this.labelRed.Name = "labelRed";
      // 
      // labelGreen
      // 
      resources.ApplyResources(this.labelGreen, "labelGreen");
      this.labelGreen.Name = "labelGreen";
      // 
      // labelBlue
      // 
      resources.ApplyResources(this.labelBlue, "labelBlue");
      this.labelBlue.Name = "labelBlue";
      // 
      // numericRed
      // 
      resources.ApplyResources(this.numericRed, "numericRed");
      this.numericRed.Maximum = 255;
      this.numericRed.Name = "numericRed";
      this.numericRed.ValueChanged += new System.EventHandler(this.numeric_ValueChanged);
      // 
      // numericGreen
      // 
      resources.ApplyResources(this.numericGreen, "numericGreen");
      this.numericGreen.Maximum = 255;
      this.numericGreen.Name = "numericGreen";
      this.numericGreen.ValueChanged += new System.EventHandler(this.numeric_ValueChanged);
      // 
      // numericBlue
      // 
      resources.ApplyResources(this.numericBlue, "numericBlue");
      this.numericBlue.Maximum = 255;
      this.numericBlue.Name = "numericBlue";
      this.numericBlue.ValueChanged += new System.EventHandler(this.numeric_ValueChanged);
      // 
      // panelSwatch
      // 
      resources.ApplyResources(this.panelSwatch, "panelSwatch");
      this.panelSwatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelSwatch.DataBindings.Add(new System.Windows.Forms.Binding("BackColor", this, "Controller.SourceColor", true));
      this.panelSwatch.Name = "panelSwatch";
      // 
      // labelWarning
      // 
      resources.ApplyResources(this.labelWarning, "labelWarning");
      this.labelWarning.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
      this.labelWarning.Name = "labelWarning";
      // 
      // panel
      // 
      resources.ApplyResources(this.panel, "panel");
      this.panel.Controls.Add(this.labelColor);
      this.panel.Controls.Add(this.labelRed);
      this.panel.Controls.Add(this.numericRed);
      this.panel.Controls.Add(this.labelGreen);
      this.panel.Controls.Add(this.numericGreen);
      this.panel.Controls.Add(this.labelBlue);
      this.panel.Controls.Add(this.numericBlue);
      this.panel.Controls.Add(this.panelSwatch);
      this.panel.Controls.Add(this.labelWarning);
      this.panel.Name = "panel";
      // 
      // SelectColor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel);
      this.Controls.Add(this.header);
      this.Header = this.header;
      this.Name = "SelectColor";
      this.Panel = this.panel;
      this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.Tag = "P_SelectColor";
      ((System.ComponentModel.ISupportInitialize)(this.numericRed)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericGreen)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericBlue)).EndInit();
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private Vellelor.Wizards.Header header;
    private System.Windows.Forms.Label labelColor;
    private System.Windows.Forms.Label labelRed;
    private System.Windows.Forms.Label labelGreen;
    private System.Windows.Forms.Label labelBlue;
    private System.Windows.Forms.NumericUpDown numericRed;
    private System.Windows.Forms.NumericUpDown numericGreen;
    private System.Windows.Forms.NumericUpDown numericBlue;
    private System.Windows.Forms.Panel panelSwatch;
    private System.Windows.Forms.Label labelWarning;
    private System.Windows.Forms.Panel panel;
    #endregion
  }
}
