using System;

namespace Vellelor.Wizards
{
    partial class Navigation
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Navigation));
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonFinish = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel3dLight = new System.Windows.Forms.Panel();
            this.panel3dDark = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // buttonBack
            // 
            this.buttonBack.AccessibleDescription = null;
            this.buttonBack.AccessibleName = null;
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.BackgroundImage = null;
            this.buttonBack.Font = null;
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonFinish
            // 
            this.buttonFinish.AccessibleDescription = null;
            this.buttonFinish.AccessibleName = null;
            resources.ApplyResources(this.buttonFinish, "buttonFinish");
            this.buttonFinish.BackgroundImage = null;
            this.buttonFinish.Font = null;
            this.buttonFinish.Name = "buttonFinish";
            // 
            // buttonNext
            // 
            this.buttonNext.AccessibleDescription = null;
            this.buttonNext.AccessibleName = null;
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.BackgroundImage = null;
            this.buttonNext.Font = null;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panel3dLight
            // 
            this.panel3dLight.AccessibleDescription = null;
            this.panel3dLight.AccessibleName = null;
            resources.ApplyResources(this.panel3dLight, "panel3dLight");
            this.panel3dLight.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel3dLight.BackgroundImage = null;
            this.panel3dLight.Font = null;
            this.panel3dLight.Name = "panel3dLight";
            // 
            // panel3dDark
            // 
            this.panel3dDark.AccessibleDescription = null;
            this.panel3dDark.AccessibleName = null;
            resources.ApplyResources(this.panel3dDark, "panel3dDark");
            this.panel3dDark.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel3dDark.BackgroundImage = null;
            this.panel3dDark.Font = null;
            this.panel3dDark.Name = "panel3dDark";
            // 
            // Navigation
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonFinish);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panel3dLight);
            this.Controls.Add(this.panel3dDark);
            this.Font = null;
            this.Name = "Navigation";
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel panel3dLight;
        private System.Windows.Forms.Panel panel3dDark;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonFinish;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonCancel;

        private bool finish;
    }
}
