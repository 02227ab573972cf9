/*
 * Adapts the IContext drawing calls onto a System.Drawing Graphics surface. The Select methods
 * replace the current font, brush, pen or text alignment, and every later Draw or Fill call uses
 * whatever was selected last, so a caller selects first and draws second. Lines, arcs and
 * rectangle outlines use the pen, while text and the rectangle, ellipse and polygon fills use the
 * brush. BeginDocument saves the surface state and EndDocument restores it, so the two must come
 * in that order around the drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Vellelor.Palettes
{
    /// <summary>
    /// Passes IContext drawing calls to a Graphics that it does not own. Disposing releases only
    /// the font, brush, pen and string format, never the Graphics.
    /// </summary>
    public sealed class GraphicsContext : IContext, IDisposable
    {
        private Graphics graphics;
        /// <summary>
        /// Holds the state saved by BeginDocument until EndDocument hands it back to the Graphics.
        /// </summary>
        private GraphicsContainer graphicsContainer;
        /// <summary>
        /// The stock font, brush and pen are cloned, so each instance this class later disposes is
        /// its own copy and not a shared system object.
        /// </summary>
        private Font font = (Font)SystemFonts.DefaultFont.Clone();
        private StringFormat stringFormat;
        private Brush brush = (Brush)Brushes.Black.Clone();
        private Pen pen = (Pen)Pens.Black.Clone();

        public GraphicsContext(Graphics graphics)
        {
            this.graphics = graphics;

            stringFormat = new StringFormat();
        }

        /// <summary>
        /// The finalizer passes false, so it only drops the Graphics reference and disposes none of
        /// the drawing objects.
        /// </summary>
        ~GraphicsContext()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void IContext.BeginDocument()
        {
            // Saves the current state of the Graphics, so changes made to it before EndDocument
            // are undone when this container is restored.
            graphicsContainer = graphics.BeginContainer();
        }

        void IContext.BeginPage()
        {
        }

        void IContext.SelectFont(string family, float height)
        {
            // The old font is disposed before it is replaced, because only the latest selection is
            // ever used.
            font.Dispose();
            // The height is measured in pixels, not points.
            font = new Font(family, height, GraphicsUnit.Pixel);
        }

        void IContext.SelectStringAlignment(ContentAlignment alignment)
        {
            // Maps each of the nine ContentAlignment values to a horizontal Alignment and a
            // vertical LineAlignment, where Near is left or top and Far is right or bottom; for
            // example BottomCenter gives Center and Far. Any other value leaves the previous
            // alignment in place.
            if (alignment == ContentAlignment.TopLeft)
            {
                this.stringFormat.Alignment = StringAlignment.Near;
                this.stringFormat.LineAlignment = StringAlignment.Near;
            }
            else if (alignment == ContentAlignment.TopCenter)
            {
                this.stringFormat.Alignment = StringAlignment.Center;
                this.stringFormat.LineAlignment = StringAlignment.Near;
            }
            else if (alignment == ContentAlignment.TopRight)
            {
                this.stringFormat.Alignment = StringAlignment.Far;
                this.stringFormat.LineAlignment = StringAlignment.Near;
            }
            else if (alignment == ContentAlignment.MiddleLeft)
            {
                this.stringFormat.Alignment = StringAlignment.Near;
                this.stringFormat.LineAlignment = StringAlignment.Center;
            }
            else if (alignment == ContentAlignment.MiddleCenter)
            {
                this.stringFormat.Alignment = StringAlignment.Center;
                this.stringFormat.LineAlignment = StringAlignment.Center;
            }
            else if (alignment == ContentAlignment.MiddleRight)
            {
                this.stringFormat.Alignment = StringAlignment.Far;
                this.stringFormat.LineAlignment = StringAlignment.Center;
            }
            else if (alignment == ContentAlignment.BottomLeft)
            {
                this.stringFormat.Alignment = StringAlignment.Near;
                this.stringFormat.LineAlignment = StringAlignment.Far;
            }
            else if (alignment == ContentAlignment.BottomCenter)
            {
                this.stringFormat.Alignment = StringAlignment.Center;
                this.stringFormat.LineAlignment = StringAlignment.Far;
            }
            else if (alignment == ContentAlignment.BottomRight)
            {
                this.stringFormat.Alignment = StringAlignment.Far;
                this.stringFormat.LineAlignment = StringAlignment.Far;
            }
        }

        void IContext.SelectBrush(Color color)
        {
            brush.Dispose();
            brush = new SolidBrush(color);
        }

        void IContext.SelectPen(Color color, float width)
        {
            pen.Dispose();
            pen = new Pen(color, width);
            // Round caps on both ends and on dashes make wide lines and arcs end in half circles
            // instead of square cut-offs.
            pen.SetLineCap(LineCap.Round, LineCap.Round, DashCap.Round);
        }

        void IContext.DrawString(string text, RectangleF bounds)
        {
            graphics.DrawString(text, font, brush, bounds, stringFormat);
        }

        void IContext.DrawArc(RectangleF bounds, float startAngle, float sweepAngle)
        {
            graphics.DrawArc(pen, bounds, startAngle, sweepAngle);
        }

        void IContext.DrawLine(PointF startPoint, PointF endPoint)
        {
            graphics.DrawLine(pen, startPoint, endPoint);
        }

        void IContext.DrawRectangle(RectangleF bounds)
        {
            // The overload taking four floats keeps the fractional bounds.
            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        void IContext.FillRectangle(RectangleF bounds)
        {
            graphics.FillRectangle(brush, bounds);
        }

        void IContext.FillEllipse(RectangleF bounds)
        {
            graphics.FillEllipse(brush, bounds);
        }

        void IContext.FillPolygon(PointF[] points)
        {
            graphics.FillPolygon(brush, points);
        }

        void IContext.EndPage()
        {
        }

        void IContext.EndDocument()
        {
            // Restores the state saved by BeginDocument.
            graphics.EndContainer(graphicsContainer);
        }

        private void Dispose(bool disposing)
        {
            // Clearing the Graphics reference at the end makes a second Dispose a no-op.
            if (graphics != null)
            {
                // The drawing objects are released only on an explicit Dispose, never from the
                // finalizer.
                if (disposing)
                {
                    if (font != null)
                    {
                        font.Dispose();
                    }
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                    stringFormat.Dispose();
                }
                graphics = null;
            }
        }
    }
}
