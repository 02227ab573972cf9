/*
 * Shows a palette drawn by a renderer and lets the user hover over and select its cells with the
 * mouse. Each paint hands the drawing to the renderer through a GraphicsContext, keeps the
 * measurements it returns, then draws the selected and hovered outlines on top. Hit testing and
 * partial repaints use the measurements from the last paint, so mouse input and cell repaints do
 * nothing before the first paint. A cell counts only when it is not empty and the palette allows
 * it. A click selects a cell only when both press and release land on allowed cells, and each
 * change of hover or selection raises its event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vellelor.Palettes
{
    [ToolboxItem(typeof(PaletteControl.PaletteToolboxItem))]
    [Designer(typeof(PaletteControlDesigner))]
    public class PaletteControl : UserControl
    {
        public event EventHandler<CellEventArgs> SelectedCellChanged;
        public event EventHandler<CellEventArgs> HoveredCellChanged;

        private Palette palette;
        private PaletteRenderer renderer;
        /// <summary>
        /// Cell geometry from the latest paint, used for hit testing and for sizing repaint areas;
        /// null until the renderer has drawn once.
        /// </summary>
        private PaletteMeasurements measurements;
        private bool selectable = true;
        /// <summary>
        /// Set on mouse down, true only when the press landed on an allowed cell; it gates both
        /// hovering while the button is held and selecting on release.
        /// </summary>
        private bool selectionTracking;
        private Cell selectedCell = Cell.Empty;
        private Cell hoveredCell = Cell.Empty;
        private System.ComponentModel.IContainer components;

        public PaletteControl()
        {
            DoubleBuffered = true;
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Palette Palette
        {
            get
            {
                return palette;
            }
            set
            {
                // Assigning a different palette repaints the whole control, while the current
                // selection and hover are kept as they are.
                if (palette != value)
                {
                    palette = value;
                    Invalidate();
                }
            }
        }

        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public PaletteRenderer Renderer
        {
            get
            {
                return renderer;
            }
            set
            {
                if (renderer != value)
                {
                    renderer = value;
                    Invalidate();
                }
            }
        }

        public bool Selectable
        {
            get
            {
                return selectable;
            }
            set
            {
                if (selectable != value)
                {
                    // This runs only when switching off. The hover outline and the hand cursor
                    // belong to selecting, so the outline's area is repainted to remove it.
                    if (selectable)
                    {
                        Invalidate(this.hoveredCell);
                        this.Cursor = Cursors.Default;
                    }
                    selectable = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Cell SelectedCell
        {
            get
            {
                return selectedCell;
            }
            set
            {
                // Goes through the same path as a click, so the old and new outline areas repaint
                // and SelectedCellChanged fires; a cell the palette does not allow is stored but
                // gets no outline.
                UpdateSelectedCell(value);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Cell HoveredCell
        {
            get
            {
                return hoveredCell;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The renderer is given the whole client rectangle, so a new size needs a full
            // repaint.
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (selectable && measurements != null)
            {
                Cell cell = measurements.GetCellAtPoint(e.Location);
                // A press outside any allowed cell turns tracking off, so dragging from there onto
                // a cell neither hovers nor selects it.
                selectionTracking = this.IsCellColorValid(cell);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (measurements != null)
            {
                Cell cell = measurements.GetCellAtPoint(e.Location);
                // While the button is held after a press that did not start on an allowed cell,
                // the mouse is treated as over empty space.
                if (!IsCellColorValid(cell) || (Capture && !selectionTracking))
                {
                    cell = Cell.Empty;
                }
                if (hoveredCell != cell)
                {
                    if (selectable)
                    {
                        // Both the old and the new hover areas are repainted so the outline moves;
                        // the cursor changes only when selecting is on, but HoveredCellChanged
                        // fires either way.
                        Invalidate(this.hoveredCell);
                    }
                    hoveredCell = cell;
                    if (selectable)
                    {
                        Invalidate(this.hoveredCell);
                    }
                    if (selectable)
                    {
                        this.Cursor = (!cell.IsEmpty) ? Cursors.Hand : Cursors.Default;
                    }
                    if (HoveredCellChanged != null)
                    {
                        HoveredCellChanged(this, new CellEventArgs(hoveredCell));
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The release point is tested again, so a press on one allowed cell and a release on
            // another selects the second.
            if (selectable && selectionTracking && measurements != null && Capture)
            {
                Cell cell = measurements.GetCellAtPoint(e.Location);
                if (IsCellColorValid(cell))
                {
                    UpdateSelectedCell(cell);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (renderer != null && palette != null)
            {
                using (IContext context = new GraphicsContext(e.Graphics))
                {
                    // The previous measurements go in and the renderer's result replaces them, so
                    // hit testing and repaint areas follow this paint.
                    measurements = renderer.Draw(context, palette, ClientRectangle, measurements);
                }
                if (IsCellColorValid(selectedCell))
                {
                    RectangleF selectedCellRectangle = measurements.GetCellRectangle(selectedCell);
                    // A cell at (10, 10, 20, 20) becomes (9.04, 9.04, 21.92, 21.92); the 2-pixel
                    // pen centred on that edge spans 8.04 to 10.04, almost entirely outside the
                    // cell.
                    selectedCellRectangle.Inflate(0.96f, 0.96f);
                    using (Pen pen = new Pen(ProfessionalColors.ButtonSelectedGradientEnd, 2))
                    {
                        e.Graphics.DrawRectangle(pen, selectedCellRectangle.X, selectedCellRectangle.Y, selectedCellRectangle.Width, selectedCellRectangle.Height);
                    }
                }
                if (selectable && IsCellColorValid(hoveredCell))
                {
                    RectangleF hoveredCellRectangle = measurements.GetCellRectangle(hoveredCell);
                    // The 1-pixel hover pen on an edge 0.46 out spans 9.04 to 10.04, and being
                    // drawn after the selection it covers that outline's inner half on a selected
                    // cell.
                    hoveredCellRectangle.Inflate(0.46f, 0.46f);
                    using (Pen pen = new Pen(ProfessionalColors.ButtonSelectedBorder, 1))
                    {
                        e.Graphics.DrawRectangle(pen, hoveredCellRectangle.X, hoveredCellRectangle.Y, hoveredCellRectangle.Width, hoveredCellRectangle.Height);
                    }
                }
            }
        }

        private bool IsCellColorValid(Cell cell)
        {
            return !cell.IsEmpty && this.palette != null && palette.IsCellAllowed(cell);
        }

        private void UpdateSelectedCell(Cell cell)
        {
            if (selectedCell != cell)
            {
                // The old area is repainted before the field changes and the new one after,
                // because Invalidate(Cell) measures whichever cell it is given.
                Invalidate(this.selectedCell);
                selectedCell = cell;
                Invalidate(this.selectedCell);
                if (SelectedCellChanged != null)
                {
                    SelectedCellChanged(this, new CellEventArgs(selectedCell));
                }
            }
        }

        private void Invalidate(Cell cell)
        {
            if (!cell.IsEmpty && measurements != null)
            {
                RectangleF bounds = measurements.GetCellRectangle(cell);
                // The 3-pixel margin covers the selection outline, which reaches about 2 pixels
                // beyond the cell. Bounds (10.2, 10.2, 20, 20) grow to (7.2, 7.2, 26, 26), and
                // Rectangle.Ceiling rounds each value up to (8, 8, 26, 26).
                bounds.Inflate(3, 3);
                Invalidate(Rectangle.Ceiling(bounds));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Components are disposed only on an explicit Dispose, and base disposal follows
                // in either case.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaletteControl));
            this.SuspendLayout();
            // 
            // PaletteControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.BackColor = SystemColors.Control;
            this.Name = "PaletteControl";
            this.ResumeLayout(false);
        }

        [Serializable]
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
        private class PaletteToolboxItem : System.Drawing.Design.ToolboxItem
        {
            public PaletteToolboxItem(Type toolType) : base(toolType)
            {
            }

            /// <summary>
            /// Deserialization constructor, which restores the item's state from the serialized
            /// data through Init.
            /// </summary>
            private PaletteToolboxItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                Init(info, context);
            }

            private void Init(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                Deserialize(info, context);
            }

            protected override System.ComponentModel.IComponent[] CreateComponentsCore(System.ComponentModel.Design.IDesignerHost host, System.Collections.IDictionary defaultValues)
            {
                // Adds nothing to the base behaviour.
                return base.CreateComponentsCore(host, defaultValues);
            }
        }
    }
}
