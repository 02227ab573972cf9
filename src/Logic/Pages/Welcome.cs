/*
 * The first page of the wizard, with a title, a description and a header made of a logo and a line
 * image. Its check box is bound to the ShowWelcomePage setting, so a change to the box is written
 * back to that setting.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vellelor.Wizards;
using Vellelor.FileLocations;

namespace Vellelor.Logic.Pages
{
    public class Welcome : Page
    {
        public Welcome()
        {
            this.InitializeComponent();
            // Scaling is turned off on the header after layout, so its images keep their pixel
            // size while the page itself scales by DPI.
            this.header.AutoScaleMode = AutoScaleMode.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Welcome));
            this.checkShowWelcomePage = new CheckBox();
            this.labelTitle = new Label();
            this.labelDescription = new Label();
            this.panel = new Panel();
            this.toolTip = new ToolTip(this.components);
            this.pictureLogo = new PictureBox();
            this.header = new UserControl();
            this.pictureLine = new PictureBox();
            this.panel.SuspendLayout();
            ((ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.header.SuspendLayout();
            ((ISupportInitialize)(this.pictureLine)).BeginInit();
            this.SuspendLayout();
            // 
            // checkShowWelcomePage
            // 
            resources.ApplyResources(this.checkShowWelcomePage, "checkShowWelcomePage");
            this.checkShowWelcomePage.Checked = Properties.Settings.Default.ShowWelcomePage;
            this.checkShowWelcomePage.CheckState = CheckState.Checked;
            this.checkShowWelcomePage.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Vellelor.Properties.Settings.Default, "ShowWelcomePage", true));
            this.checkShowWelcomePage.Name = "checkShowWelcomePage";
            this.toolTip.SetToolTip(this.checkShowWelcomePage, resources.GetString("checkShowWelcomePage.ToolTip"));
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.checkShowWelcomePage);
            this.panel.Name = "panel";
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // pictureLogo
            // 
            resources.ApplyResources(this.pictureLogo, "pictureLogo");
            this.pictureLogo.Image = global::Vellelor.Properties.Resources.Header_Image;
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.TabStop = false;
            // 
            // header
            // 
            this.header.Controls.Add(this.pictureLogo);
            this.header.Controls.Add(this.pictureLine);
            resources.ApplyResources(this.header, "header");
            this.header.Name = "header";
            // 
            // pictureLine
            // 
            resources.ApplyResources(this.pictureLine, "pictureLine");
            this.pictureLine.Image = global::Vellelor.Properties.Resources.Header_Line;
            this.pictureLine.Name = "pictureLine";
            this.pictureLine.TabStop = false;
            // 
            // Welcome
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.header);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelTitle);
            this.Description = this.labelDescription;
            this.Name = "Welcome";
            this.Panel = this.panel;
            this.PanelAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.Tag = "P_Welcome";
            this.Title = this.labelTitle;
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((ISupportInitialize)(this.pictureLogo)).EndInit();
            this.header.ResumeLayout(false);
            this.header.PerformLayout();
            ((ISupportInitialize)(this.pictureLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private CheckBox checkShowWelcomePage;
        private Label labelTitle;
        private Label labelDescription;
        private Panel panel;
        private PictureBox pictureLogo;
        private UserControl header;
        private PictureBox pictureLine;
        private ToolTip toolTip;

        #endregion
    }
}
