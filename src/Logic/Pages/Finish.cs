/*
 * Last wizard page, with a header and a done label; its Next, Commit and Rollback steps are handed
 * to the logic controller.
 */
using System;
using System.Windows.Forms;
using Vellelor.Wizards;

namespace Vellelor.Logic.Pages
{
  /// <summary>
  /// The last wizard page; Finish closes the wizard.
  /// </summary>
  public class Finish : Vellelor.Wizards.Page
  {
    public Finish()
    {
      InitializeComponent();
    }
    protected override void OnNext(StepEventArgs e)
    {
      if(Controller != null)
        Controller.NextAfterFinish(e);
    }
    protected override void OnCommit(EventArgs e)
    {
      if(Controller != null)
        Controller.CommitFinish();
    }
    protected override void OnRollback(EventArgs e)
    {
      if(Controller != null)
        Controller.RollbackFinish();
    }
    /// <summary>
    /// The wizard's controller cast to the logic controller; `as` gives null when none is set or it
    /// is of another type, so each handler checks for null first.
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Finish));
      this.header = new Vellelor.Wizards.Header();
      this.labelDone = new System.Windows.Forms.Label();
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
      // labelDone
      // 
      resources.ApplyResources(this.labelDone, "labelDone");
      this.labelDone.Name = "labelDone";
      // 
      // panel
      // 
      resources.ApplyResources(this.panel, "panel");
      this.panel.Controls.Add(this.labelDone);
      this.panel.Name = "panel";
      // 
      // Finish
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel);
      this.Controls.Add(this.header);
      this.Header = this.header;
      this.Name = "Finish";
      this.Panel = this.panel;
      this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.Tag = "P_Finish";
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private Vellelor.Wizards.Header header;
    private System.Windows.Forms.Label labelDone;
    private System.Windows.Forms.Panel panel;
    #endregion
  }
}
