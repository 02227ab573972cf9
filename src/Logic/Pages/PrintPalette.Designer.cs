namespace Vellelor.Logic.Pages
{
    partial class PrintPalette
    {
        private System.ComponentModel.IContainer components;
        private Vellelor.Wizards.Header header;
        private Vellelor.Palettes.PaletteControl palette;
        private System.Windows.Forms.Panel panel;
        private Vellelor.Utilities.PreviewBox previewPalette;
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonSetup;
        private System.Windows.Forms.PictureBox picturePrinter;
        private System.Windows.Forms.Label labelPaperType;
        private System.Windows.Forms.Label labelPaperSource;
        private System.Windows.Forms.Label labelPrinting;
        private System.Windows.Forms.Panel panelPrinting;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.ToolTip toolTip;
        private Vellelor.Utilities.BetterComboBox comboPaperSource;
        private Vellelor.Utilities.BetterComboBox comboPaperType;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPalette));
            this.palette = new Vellelor.Palettes.PaletteControl();
            this.header = new Vellelor.Wizards.Header();
            this.panel = new System.Windows.Forms.Panel();
            this.panelPrinting = new System.Windows.Forms.Panel();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.labelPrinting = new System.Windows.Forms.Label();
            this.previewPalette = new Vellelor.Utilities.PreviewBox();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonSetup = new System.Windows.Forms.Button();
            this.picturePrinter = new System.Windows.Forms.PictureBox();
            this.labelPaperType = new System.Windows.Forms.Label();
            this.comboPaperSource = new Vellelor.Utilities.BetterComboBox();
            this.comboPaperType = new Vellelor.Utilities.BetterComboBox();
            this.labelPaperSource = new System.Windows.Forms.Label();
            this.labelError = new System.Windows.Forms.Label();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel.SuspendLayout();
            this.panelPrinting.SuspendLayout();
            this.previewPalette.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picturePrinter)).BeginInit();
            this.SuspendLayout();
            // 
            // palette
            // 
            this.palette.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.palette.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.palette, "palette");
            this.palette.Name = "palette";
            this.palette.Selectable = false;
            this.palette.TabStop = false;
            this.palette.MouseLeave += new System.EventHandler(this.palette_MouseLeave);
            this.palette.HoveredCellChanged += new System.EventHandler<Vellelor.Palettes.CellEventArgs>(this.palette_HoveredCellChanged);
            this.palette.MouseEnter += new System.EventHandler(this.palette_MouseEnter);
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.SystemColors.Control;
            this.header.CausesValidation = false;
            resources.ApplyResources(this.header, "header");
            this.header.Image = Vellelor.Properties.Resources.Header_Logo;
            this.header.Name = "header";
            this.header.TabStop = false;
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.panelPrinting);
            this.panel.Controls.Add(this.previewPalette);
            this.panel.Controls.Add(this.buttonPrint);
            this.panel.Controls.Add(this.buttonSetup);
            this.panel.Controls.Add(this.picturePrinter);
            this.panel.Controls.Add(this.labelPaperType);
            this.panel.Controls.Add(this.comboPaperSource);
            this.panel.Controls.Add(this.comboPaperType);
            this.panel.Controls.Add(this.labelPaperSource);
            this.panel.Controls.Add(this.labelError);
            this.panel.Name = "panel";
            // 
            // panelPrinting
            // 
            this.panelPrinting.Controls.Add(this.progress);
            this.panelPrinting.Controls.Add(this.labelPrinting);
            resources.ApplyResources(this.panelPrinting, "panelPrinting");
            this.panelPrinting.Name = "panelPrinting";
            // 
            // progress
            // 
            resources.ApplyResources(this.progress, "progress");
            this.progress.Name = "progress";
            this.progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // labelPrinting
            // 
            resources.ApplyResources(this.labelPrinting, "labelPrinting");
            this.labelPrinting.Name = "labelPrinting";
            // 
            // previewPalette
            // 
            this.previewPalette.BackColor = System.Drawing.SystemColors.Control;
            this.previewPalette.Controls.Add(this.palette);
            resources.ApplyResources(this.previewPalette, "previewPalette");
            this.previewPalette.Name = "previewPalette";
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.toolTip.SetToolTip(this.buttonPrint, resources.GetString("buttonPrint.ToolTip"));
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonSetup
            // 
            resources.ApplyResources(this.buttonSetup, "buttonSetup");
            this.buttonSetup.Name = "buttonSetup";
            this.toolTip.SetToolTip(this.buttonSetup, resources.GetString("buttonSetup.ToolTip"));
            this.buttonSetup.UseVisualStyleBackColor = true;
            this.buttonSetup.Click += new System.EventHandler(this.buttonSetup_Click);
            // 
            // picturePrinter
            // 
            this.picturePrinter.BackColor = System.Drawing.Color.Transparent;
            this.picturePrinter.Image = Vellelor.Properties.Resources.PrintPalette_Printer;
            resources.ApplyResources(this.picturePrinter, "picturePrinter");
            this.picturePrinter.Name = "picturePrinter";
            this.picturePrinter.TabStop = false;
            // 
            // labelPaperType
            // 
            resources.ApplyResources(this.labelPaperType, "labelPaperType");
            this.labelPaperType.Name = "labelPaperType";
            // 
            // comboPaperSource
            // 
            this.comboPaperSource.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", this, "Controller.PaperSourceIndex", true));
            this.comboPaperSource.DisplayMember = "SourceName";
            this.comboPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPaperSource.FormattingEnabled = true;
            resources.ApplyResources(this.comboPaperSource, "comboPaperSource");
            this.comboPaperSource.Name = "comboPaperSource";
            this.toolTip.SetToolTip(this.comboPaperSource, resources.GetString("comboPaperSource.ToolTip"));
            // 
            // comboPaperType
            // 
            this.comboPaperType.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", this, "Controller.PaperTypeIndex", true));
            this.comboPaperType.DisplayMember = "TypeName";
            this.comboPaperType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPaperType.FormattingEnabled = true;
            resources.ApplyResources(this.comboPaperType, "comboPaperType");
            this.comboPaperType.Name = "comboPaperType";
            this.toolTip.SetToolTip(this.comboPaperType, resources.GetString("comboPaperType.ToolTip"));
            // 
            // labelPaperSource
            // 
            resources.ApplyResources(this.labelPaperSource, "labelPaperSource");
            this.labelPaperSource.Name = "labelPaperSource";
            // 
            // labelError
            // 
            this.labelError.AutoEllipsis = true;
            this.labelError.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            resources.ApplyResources(this.labelError, "labelError");
            this.labelError.Name = "labelError";
            this.labelError.UseMnemonic = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // toolTip
            // 
            this.toolTip.ShowAlways = true;
            // 
            // PrintPalette
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.header);
            this.Header = this.header;
            this.Name = "PrintPalette";
            this.Panel = this.panel;
            this.PanelAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Tag = "P_PrintPalette";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.panelPrinting.ResumeLayout(false);
            this.panelPrinting.PerformLayout();
            this.previewPalette.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picturePrinter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
