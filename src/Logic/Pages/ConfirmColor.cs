/*
 * Wizard page asking whether the chosen color is exact: on activation it loads the controller's
 * IsColorExact into the yes/no radio buttons, and while active it writes radioYes changes back;
 * setup, next, commit and rollback go to the controller.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Vellelor.Wizards;
using Vellelor.Utilities;
using Vellelor.Properties;

namespace Vellelor.Logic.Pages
{
  public class ConfirmColor : Vellelor.Wizards.Page
  {
    public ConfirmColor()
    {
      InitializeComponent();
    }
    protected override void OnSetup(EventArgs e)
    {
      if(Controller != null)
        Controller.SetupConfirmColor();
    }
    protected override void OnActivate(EventArgs e)
    {
      if(Controller != null)
      {
        radioYes.Checked = Controller.IsColorExact;
        radioNo.Checked = !Controller.IsColorExact;
      }
      // Subscribed only after the buttons are set, so loading the stored value does not write it
      // straight back. OnDeactivate removes it again, which works with a fresh delegate because
      // delegates compare by target and method.
      radioYes.CheckedChanged+=new EventHandler(radioYes_CheckedChanged);
    }
    protected override void OnDeactivate(EventArgs e)
    {
      radioYes.CheckedChanged-=new EventHandler(radioYes_CheckedChanged);
    }
    protected override void OnNext(StepEventArgs e)
    {
      if(Controller != null)
        Controller.NextAfterConfirmColor(e);
    }
    protected override void OnCommit(EventArgs e)
    {
      if(Controller != null)
        Controller.CommitConfirmColor();
    }
    protected override void OnRollback(EventArgs e)
    {
      if(Controller != null)
        Controller.RollbackConfirmColor();
    }
    /// <summary>
    /// Narrows the base controller to this wizard's Controller type; the cast yields null for a
    /// missing or other controller, hence each null check.
    /// </summary>
    private new Controller Controller
    {
      get { return base.Controller as Controller; }
    }

    private void radioYes_CheckedChanged(object sender, EventArgs e)
    {
      if(Controller != null)
        Controller.IsColorExact = radioYes.Checked;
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmColor));
      this.header = new Vellelor.Wizards.Header();
      this.labelQuestion = new System.Windows.Forms.Label();
      this.radioNo = new System.Windows.Forms.RadioButton();
      this.radioYes = new System.Windows.Forms.RadioButton();
      this.panel = new System.Windows.Forms.Panel();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // header
      // 
      this.header.BackColor = System.Drawing.SystemColors.Control;
      this.header.CausesValidation = false;
      resources.ApplyResources(this.header, "header");
      this.header.Image = global::Vellelor.Properties.Resources.Header_Logo;
      this.header.Name = "header";
      this.header.TabStop = false;
      // 
      // labelQuestion
      // 
      resources.ApplyResources(this.labelQuestion, "labelQuestion");
      this.labelQuestion.Name = "labelQuestion";
      // 
      // radioNo
      // 
      resources.ApplyResources(this.radioNo, "radioNo");
      this.radioNo.Name = "radioNo";
      this.radioNo.UseVisualStyleBackColor = true;
      // 
      // radioYes
      // 
      resources.ApplyResources(this.radioYes, "radioYes");
      this.radioYes.Checked = true;
      this.radioYes.Name = "radioYes";
      this.radioYes.TabStop = true;
      this.radioYes.UseVisualStyleBackColor = true;
      // 
      // panel
      // 
      resources.ApplyResources(this.panel, "panel");
      this.panel.Controls.Add(this.labelQuestion);
      this.panel.Controls.Add(this.radioYes);
      this.panel.Controls.Add(this.radioNo);
      this.panel.Name = "panel";
      // 
      // ConfirmColor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel);
      this.Controls.Add(this.header);
      this.Header = this.header;
      this.Name = "ConfirmColor";
      this.Panel = this.panel;
      this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.Tag = "P_ConfirmColor";
      this.panel.ResumeLayout(false);
      this.panel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private Vellelor.Wizards.Header header;
    private System.Windows.Forms.Label labelQuestion;
    private System.Windows.Forms.RadioButton radioNo;
    private System.Windows.Forms.RadioButton radioYes;
    private System.Windows.Forms.Panel panel;
    #endregion
  }
}
