/*
 * Wizard page whose lifecycle hooks each hand off to the matching Controller method for setup, the
 * forward step, commit and rollback, and do nothing when no Controller is attached. On activation
 * the info label is reloaded from this page's resources, with the delete or save text picked by
 * Controller.DeletingMode(). The checkbox is data-bound to Controller.RepeatColorMatch through the
 * private Controller property.
 */
using System;
using System.Windows.Forms;
using Vellelor.Wizards;

namespace Vellelor.Logic.Pages
{
  /// <summary>
  /// Wizard page that says whether the theme will be saved or deleted and asks whether to match
  /// another colour; leaving it forward saves or deletes the theme.
  /// </summary>
  public class RepeatMatch : Vellelor.Wizards.Page
  {
    public RepeatMatch()
    {
      InitializeComponent();
    }
    protected override void OnSetup(EventArgs e)
    {
      if(Controller != null)
        Controller.SetupRepeatMatch();
    }
    protected override void OnActivate(EventArgs e)
    {
      if(Controller != null)
      {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepeatMatch));
        labelInfo.Text = resources.GetString(Controller.DeletingMode() ? "labelInfo.Delete" : "labelInfo.Save");
      }
    }
    protected override void OnNext(StepEventArgs e)
    {
      if(Controller != null)
        Controller.NextAfterRepeatMatch(e);
    }
    protected override void OnCommit(EventArgs e)
    {
      if(Controller != null)
        Controller.CommitRepeatMatch();
    }
    protected override void OnRollback(EventArgs e)
    {
      if(Controller != null)
        Controller.RollbackRepeatMatch();
    }
    /// <summary>
    /// Hides the base property with an as-cast, which yields null for any other controller type;
    /// that null is what every handler above checks for.
    /// </summary>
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepeatMatch));
      this.header = new Vellelor.Wizards.Header();
      this.labelInfo = new System.Windows.Forms.Label();
      this.checkRepeat = new System.Windows.Forms.CheckBox();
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
      // labelInfo
      // 
      resources.ApplyResources(this.labelInfo, "labelInfo");
      this.labelInfo.Name = "labelInfo";
      // 
      // checkRepeat
      // 
      resources.ApplyResources(this.checkRepeat, "checkRepeat");
      this.checkRepeat.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this, "Controller.RepeatColorMatch", true));
      this.checkRepeat.Name = "checkRepeat";
      this.checkRepeat.UseVisualStyleBackColor = true;
      // 
      // panel
      // 
      resources.ApplyResources(this.panel, "panel");
      this.panel.Controls.Add(this.labelInfo);
      this.panel.Controls.Add(this.checkRepeat);
      this.panel.Name = "panel";
      // 
      // RepeatMatch
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel);
      this.Controls.Add(this.header);
      this.Header = this.header;
      this.Name = "RepeatMatch";
      this.Panel = this.panel;
      this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.Tag = "P_RepeatMatch";
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private Vellelor.Wizards.Header header;
    private System.Windows.Forms.Label labelInfo;
    private System.Windows.Forms.CheckBox checkRepeat;
    private System.Windows.Forms.Panel panel;
    #endregion
  }
}
