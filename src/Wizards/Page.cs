/*
 * A base control for wizard pages that lays out an optional header, watermark, title, description
 * and content panel and exposes lifecycle hooks. Each internal method (Setup, Activate, Next and
 * so on) calls a protected virtual On* method that a derived page overrides. OnLayout stacks the
 * parts: the header sets the top offset, the watermark sets a left column, the title and
 * description span the remaining width, and the panel is placed in the leftover space according to
 * PanelAlign. Every part setter re-lays out the page only when the value actually changes.
 * ReadDataBindings refreshes every binding in the control tree from its source.
 */
namespace Vellelor.Wizards
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [Designer(typeof(PageDesigner))]
    public class Page : UserControl
    {
        // Protected Methods - Disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent here never creates components, so the null check is needed.
                if (this.components!= null)
                    this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        // The designer's requirements make this procedure cumbersome to edit by hand
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Page
            // 
            this.DoubleBuffered = true;
            this.Name = "Page";
            this.ResumeLayout(false);
        }


        // Member Variables

        private ContentAlignment panelAlign =
                ContentAlignment.TopLeft;


        // Constructors

        public Page()
        {
            this.InitializeComponent();
        }


        // Properties

        [Browsable(false),
        Category("Wizard"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Controller Controller
        {
            // Hidden from the designer and never serialized, so the controller is assigned at run
            // time only.
            get { return this.controller; }
            set { this.controller = value; }
        }

        [Category("Wizard"),
        DefaultValue(null)]
        public Header Header
        {
            get { return this.header; }
            set { this.SetHeader(value); }
        }

        [Category("Wizard"),
        DefaultValue(null)]
        public Watermark Watermark
        {
            get { return this.watermark; }
            set { this.SetWatermark(value); }
        }

        [Category("Wizard"),
        DefaultValue(null)]
        public Label Title
        {
            get { return this.title; }
            set { this.SetTitle(value); }
        }

        [Category("Wizard"),
        DefaultValue(null)]
        public Label Description
        {
            get { return this.description; }
            set { this.SetDescription(value); }
        }

        [Category("Wizard"),
        DefaultValue(null)]
        public Panel Panel
        {
            get { return this.panel; }
            set { this.SetPanel(value); }
        }

        /// <summary>
        /// The default matches the field's initial TopLeft, so the designer writes this property
        /// only when it is changed.
        /// </summary>
        [Category("Wizard"),
        DefaultValue(ContentAlignment.TopLeft)]
        public ContentAlignment PanelAlign
        {
            get { return this.panelAlign; }
            set { this.SetPanelAlign(value); }
        }


        // Protected Methods - Overridable

        protected virtual void OnSetup(EventArgs e) { }
        /// <summary>
        /// Each hook is empty by default, so a derived page overrides only the events it handles.
        /// </summary>
        protected virtual void OnActivate(EventArgs e) { }
        protected virtual void OnDeactivate(EventArgs e) { }
        protected virtual void OnNext(StepEventArgs e) { }
        protected virtual void OnCommit(EventArgs e) { }
        protected virtual void OnBack(StepEventArgs e) { }
        protected virtual void OnRollback(EventArgs e) { }
        protected virtual void OnCancel(CancelEventArgs e) { }
        protected virtual void OnCanNext(CanEventArgs e) { }
        protected virtual void OnCanBack(CanEventArgs e) { }
        protected virtual void OnCanFinish(CanEventArgs e) { }
        protected virtual void OnCanCancel(CanEventArgs e) { }


        // Public Methods

        public void ReadDataBindings()
        {
            // Re-reads the bound values of this page and all of its descendants, for example after
            // the data source changed in code.
            InternalReadDataBindings(this);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Header, title, description and panel heights add up because they stack vertically,
            // while the watermark and panel widths add up because they sit side by side. Each
            // part's margins are included. Example: a 60-high header, a 20-high title with
            // vertical margin 6, a 164-wide watermark and a 300x200 panel with margins of 3 give
            // 470x292.
            Size baseSize = base.GetPreferredSize(proposedSize);
            Size partsSize = Size.Empty;

            if (this.header != null)
                partsSize.Height += this.header.Height +
                    this.header.Margin.Vertical;

            if (this.watermark != null)
                partsSize.Width += this.watermark.Width +
                    this.watermark.Margin.Horizontal;

            if (this.title != null)
                partsSize.Height += this.title.Height + this.title.Margin.Vertical;

            if (this.description != null)
                partsSize.Height += this.description.Height +
                    this.description.Margin.Vertical;

            if (this.panel != null)
            {
                partsSize.Width += this.panel.Width + this.panel.Margin.Horizontal;
                partsSize.Height += this.panel.Height + this.panel.Margin.Vertical;
            }

            // The result is never smaller than the base control's own preferred size in either
            // direction.
            return new Size(Math.Max(baseSize.Width, partsSize.Width),
                Math.Max(baseSize.Height, partsSize.Height));
        }


        // Internal Methods
        // Because we want to restrict access to these Page events to the
        // Wizard Controller, we implement the Page's event logic with
        // protected method overrides rather than by declaring events in the
        // Page control itself.

        internal void Setup(EventArgs e) { this.OnSetup(e); }

        internal void Activate(EventArgs e) { this.OnActivate(e); }

        internal void Deactivate(EventArgs e) { this.OnDeactivate(e); }

        internal void Next(StepEventArgs e) { this.OnNext(e); }

        internal void Commit(EventArgs e) { this.OnCommit(e); }

        internal void Back(StepEventArgs e) { this.OnBack(e); }

        internal void Rollback(EventArgs e) { this.OnRollback(e); }

        internal void Cancel(CancelEventArgs e) { this.OnCancel(e); }

        internal void CanNext(CanEventArgs e) { this.OnCanNext(e); }

        internal void CanBack(CanEventArgs e) { this.OnCanBack(e); }

        internal void CanFinish(CanEventArgs e) { this.OnCanFinish(e); }

        internal void CanCancel(CanEventArgs e) { this.OnCanCancel(e); }


        // Protected Methods

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The base layout runs first; afterwards only sizes and positions of the wizard parts
            // are adjusted here.
            base.OnLayout(levent);

            // pixelsX and pixelsY are cursors for the left and top of the space not yet used.
            int pixelsX = this.ClientRectangle.Left;
            int pixelsY = this.ClientRectangle.Top;

            if (this.header != null)
            {
                // The header and watermark are only resized, never moved, so their locations come
                // from elsewhere.
                Size size = this.header.GetPreferredSize(this.header.Size);

                if (size != this.header.Size)
                    this.header.Size = size;

                // This replaces the top cursor with the header's height rather than adding to it,
                // and ignores the header's margin.
                pixelsY = this.header.Height;
            }

            if (this.watermark != null)
            {
                Size size = this.watermark.GetPreferredSize(
                    this.watermark.Size);

                if (size != this.watermark.Size)
                    this.watermark.Size = size;

                pixelsX = this.watermark.Width;
            }

            if (this.title != null)
            {
                // The title fills the width right of the watermark minus its margins, and its
                // height comes from its preferred size at that width.
                int width = this.Size.Width - pixelsX;
                width -= this.title.Margin.Horizontal;

                Size size = this.title.GetPreferredSize(
                    new Size(width, 0));

                // The width is forced to the full available width even if the label would prefer
                // less.
                size.Width = width;

                if (size != this.title.Size)
                    this.title.Size = size;

                this.title.Left = pixelsX + this.title.Margin.Left;
                this.title.Top = pixelsY + this.title.Margin.Top;

                // The cursor moves below the title and its margins, so the description starts
                // under it.
                pixelsY += this.title.Height + this.title.Margin.Vertical;
            }

            if (this.description != null)
            {
                int width = this.Size.Width - pixelsX;
                width -= this.description.Margin.Horizontal;

                Size size = this.description.GetPreferredSize(
                    new Size(width, 0));

                size.Width = width;

                if (size != this.description.Size)
                    this.description.Size = size;

                this.description.Left = pixelsX + this.description.Margin.Left;
                this.description.Top = pixelsY + this.description.Margin.Top;

                pixelsY += this.description.Height +
                    this.description.Margin.Vertical;
            }

            if (this.panel != null)
            {
                // pixelsWidth and pixelsHeight are the slack around the panel. Example: a 500-wide
                // page, a 164 watermark and a 300-wide panel leave 36, so MiddleCenter puts the
                // left at 164 + 18 = 182.
                int pixelsWidth = this.Size.Width - pixelsX;
                pixelsWidth -= this.panel.Width;

                int pixelsHeight = this.Size.Height - pixelsY;
                pixelsHeight -= this.panel.Height;

                int pixelsLeft = pixelsX;
                int pixelsTop = pixelsY;

                // Margins count only on the edges the panel is aligned to, and centred placements
                // ignore them. If the panel is larger than the space, the slack is negative and
                // centre, right or bottom placements move it left of or above the cursor.
                if (this.panelAlign == ContentAlignment.TopLeft)
                {
                    pixelsLeft += this.panel.Margin.Left;
                    pixelsTop += this.panel.Margin.Top;
                }
                else if (this.panelAlign == ContentAlignment.TopCenter)
                {
                    pixelsLeft += pixelsWidth / 2;
                    pixelsTop += this.panel.Margin.Top;
                }
                else if (this.panelAlign == ContentAlignment.TopRight)
                {
                    pixelsLeft += (pixelsWidth - this.panel.Margin.Right);
                    pixelsTop += this.panel.Margin.Top;
                }
                else if (this.panelAlign == ContentAlignment.MiddleLeft)
                {
                    pixelsLeft += this.panel.Margin.Left;
                    pixelsTop += pixelsHeight / 2;
                }
                else if (this.panelAlign == ContentAlignment.MiddleCenter)
                {
                    pixelsLeft += pixelsWidth / 2;
                    pixelsTop += pixelsHeight / 2;
                }
                else if (this.panelAlign == ContentAlignment.MiddleRight)
                {
                    pixelsLeft += (pixelsWidth - this.panel.Margin.Right);
                    pixelsTop += pixelsHeight / 2;
                }
                else if (this.panelAlign == ContentAlignment.BottomLeft)
                {
                    pixelsLeft += this.panel.Margin.Left;
                    pixelsTop += (pixelsHeight - this.panel.Margin.Bottom);
                }
                else if (this.panelAlign == ContentAlignment.BottomCenter)
                {
                    pixelsLeft += pixelsWidth / 2;
                    pixelsTop += (pixelsHeight - this.panel.Margin.Bottom);
                }
                else if (this.panelAlign == ContentAlignment.BottomRight)
                {
                    pixelsLeft += (pixelsWidth - this.panel.Margin.Right);
                    pixelsTop += (pixelsHeight - this.panel.Margin.Bottom);
                }

                Point point = new Point(pixelsLeft, pixelsTop);

                // Moving the panel only when the point differs avoids needless location changes.
                if (this.panel.Location != point)
                    this.panel.Location = point;
            }
        }


        // Event Handlers

        private void title_TextChanged(Object sender, EventArgs e)
        {
            // Naming the title and its Text property as the cause re-lays out the page, since new
            // text can change the label's wrapped height.
            this.PerformLayout(this.title, "Text");
        }

        private void description_TextChanged(Object sender, EventArgs e)
        {
            this.PerformLayout(this.description, "Text");
        }


        // Private Methods

        private void SetHeader(Header value)
        {
            // An unchanged value is ignored, so repeated assignments cause no extra layout.
            if (this.header != value)
            {
                // Set the new header
                this.header = value;

                // Perform layout
                this.PerformLayout();
            }
        }

        private void SetWatermark(Watermark value)
        {
            if (this.watermark != value)
            {
                // Set the new watermark
                this.watermark = value;

                // Perform layout
                this.PerformLayout();
            }
        }

        private void SetTitle(Label value)
        {
            // The old label is unhooked first, so its later text edits no longer re-lay out this
            // page.
            if (this.title != value)
            {
                // Unhook the event handler
                if (this.title != null)
                    this.title.TextChanged -= this.title_TextChanged;

                // Set the new title
                this.title = value;

                // Hook up the event handler
                if (this.title != null)
                    this.title.TextChanged += this.title_TextChanged;

                // Perform layout
                this.PerformLayout(this.title, String.Empty);
            }
        }

        private void SetDescription(Label value)
        {
            if (this.description != value)
            {
                // Unhook the event handler
                if (this.description != null)
                    this.description.TextChanged -=
                        this.description_TextChanged;

                // Set the new description
                this.description = value;

                // Hook up the event handler
                if (this.description != null)
                    this.description.TextChanged +=
                        this.description_TextChanged;

                // Perform layout
                this.PerformLayout(this.description, String.Empty);
            }
        }

        private void SetPanel(Panel value)
        {
            if (this.panel != value)
            {
                // Set the new panel
                this.panel = value;

                // Perform layout
                this.PerformLayout(this.panel, String.Empty);
            }
        }

        private void SetPanelAlign(ContentAlignment value)
        {
            // The panel is named as the affected control, and it may be null.
            if (this.panelAlign != value)
            {
                this.panelAlign = value;

                // Perform layout
                this.PerformLayout(this.panel, String.Empty);
            }
        }


        // Member Variables

        private Controller controller;
        /// <summary>
        /// These are references only; Page never adds them to Controls, so a derived page must add
        /// each control itself, as SelectTheme does.
        /// </summary>
        private Header header;
        private Watermark watermark;
        private Label title;
        private Label description;
        private Panel panel;


        // Private Methods

        private static void InternalReadDataBindings(Control control)
        {
            // Each binding of this control is read before recursing depth-first into its children.
            foreach (Binding binding in control.DataBindings)
                binding.ReadValue();

            foreach (Control child in control.Controls)
                InternalReadDataBindings(child);
        }

        private System.ComponentModel.IContainer components = null;
    }
}
