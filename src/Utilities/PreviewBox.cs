/*
 * A WinForms panel that paints a white box with a black outline, whose sides become zigzag "torn"
 * edges wherever a child control reaches past them. Resizing and adding or removing children only
 * raise dirty flags, and the next paint recomputes which sides are broken and then rebuilds the
 * outline. Two paths are built together: the drawn outline and a slightly inset copy. Each child
 * is clipped to the inset copy, so children stay inside the box and do not paint over its border.
 */
namespace Vellelor.Utilities
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	public class PreviewBox : Panel
	{
		/// <summary>
		/// Each wave spans waveLength pixels along the edge, and its crests swing up to waveHeight
		/// to either side of it; edgeIndent is the least straight run kept at each end of a wavy
		/// edge.
		/// </summary>
		private const float waveLength = 10.0f;
		private const float waveHeight = 5.0f;
		private const float edgeIndent = 10.0f;

		private IContainer components;

		private GraphicsPath graphicsPath;
		private GraphicsPath controlsPath;

		/// <summary>
		/// Dirty flags set by the event handlers and cleared by OnPaint, so several changes before
		/// one paint cost a single rebuild.
		/// </summary>
		private bool isUpdateEdgesRequested;
		private bool isUpdatePathRequested;

		private bool leftEdgeBroken;
		private bool topEdgeBroken;
		private bool rightEdgeBroken;
		private bool bottomEdgeBroken;

		#region Construction / Destruction

		public PreviewBox()
		{
			this.InitializeComponent();

			this.graphicsPath = new GraphicsPath();
			this.controlsPath = new GraphicsPath();
		}

		#endregion

		#region Event / Delegate handling

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			this.RequestUpdateEdges();
			this.RequestUpdatePath();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			// The new control is clipped at once to the inner outline as it stands now; the next
			// paint rebuilds the outline around it.
			PreviewBox.UpdateControlRegion(e.Control, this.controlsPath);
			this.RequestUpdateEdges();
			this.RequestUpdatePath();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);

			PreviewBox.ClearControlRegion(e.Control);
			this.RequestUpdateEdges();
			this.RequestUpdatePath();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Edges must be refreshed first because UpdatePath reads the broken-edge flags.
			this.UpdateEdges();
			this.UpdatePath();

			// The fill is drawn without smoothing; only the outline below gets high-quality
			// smoothing, inside a container that restores the caller's graphics state afterwards.
			e.Graphics.FillPath(Brushes.White, this.graphicsPath);

			GraphicsContainer container = e.Graphics.BeginContainer();

			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			e.Graphics.DrawPath(Pens.Black, this.graphicsPath);

			e.Graphics.EndContainer(container);
		}

		#endregion

		private void RequestUpdateEdges()
		{
			this.isUpdateEdgesRequested = true;
		}

		private void UpdateEdges()
		{
			if (this.isUpdateEdgesRequested)
			{
				this.isUpdateEdgesRequested = false;

				// Flags are reset and then recomputed from every child, so a side stays broken
				// only while some child still crosses it.
				this.leftEdgeBroken = this.topEdgeBroken = this.rightEdgeBroken = this.bottomEdgeBroken = false;

				// The test rectangle is one pixel inside the last drawn pixel: for a 100x80 client
				// it is (1,1) to Right 98, Bottom 78, so a child at Left 0 breaks the left side.
				Rectangle bounds = this.ClientRectangle;
				bounds.Width -= 1;
				bounds.Height -= 1;
				bounds.Inflate(-1, -1);

				foreach (Control control in this.Controls)
				{
					Rectangle controlBounds = control.Bounds;

					if (controlBounds.Left < bounds.Left)
					{
						this.leftEdgeBroken = true;
					}

					if (controlBounds.Top < bounds.Top)
					{
						this.topEdgeBroken = true;
					}

					if (controlBounds.Right > bounds.Right)
					{
						this.rightEdgeBroken = true;
					}

					if (controlBounds.Bottom > bounds.Bottom)
					{
						this.bottomEdgeBroken = true;
					}
				}
			}
		}

		private void RequestUpdatePath()
		{
			this.isUpdatePathRequested = true;
		}

		private void UpdatePath()
		{
			if (this.isUpdatePathRequested)
			{
				this.isUpdatePathRequested = false;

				// For a 100x80 client this gives the outline bounds (1,1) to Right 99, Bottom 79.
				RectangleF bounds = this.ClientRectangle;
				bounds.Inflate(-1, -1);
				this.GenerateGraphicsPath(bounds);

				// Children are re-clipped here because their regions depend on the inset path that
				// was just rebuilt.
				foreach (Control control in this.Controls)
				{
					PreviewBox.UpdateControlRegion(control, this.controlsPath);
				}
			}
		}

		/// <summary>
		/// The region is built in panel coordinates, cut down to the child's bounds, then shifted
		/// into the child's own coordinates, which Control.Region expects; a child at (20,5) gets
		/// its region moved by (-20,-5).
		/// </summary>
		private static void UpdateControlRegion(Control control, GraphicsPath path)
		{
			Region region = new Region(path);
			region.Intersect(control.Bounds);

			region.Translate(-control.Location.X, -control.Location.Y);
			control.Region = region;
		}

		private static void ClearControlRegion(Control control)
		{
			control.Region = null;
		}

		private void GenerateGraphicsPath(RectangleF bounds)
		{
			this.graphicsPath.Reset();
			this.controlsPath.Reset();

			this.graphicsPath.StartFigure();
			this.controlsPath.StartFigure();

			float leftEdge = bounds.Left;
			float topEdge = bounds.Top;
			float rightEdge = bounds.Right;
			float bottomEdge = bounds.Bottom;

			// A broken side is pulled inward by waveHeight, leaving room for the crests that swing
			// outward past the new edge line.
			if (this.leftEdgeBroken)
			{
				leftEdge += PreviewBox.waveHeight;
			}

			if (this.topEdgeBroken)
			{
				topEdge += PreviewBox.waveHeight;
			}

			if (this.rightEdgeBroken)
			{
				rightEdge -= PreviewBox.waveHeight;
			}

			if (this.bottomEdgeBroken)
			{
				bottomEdge -= PreviewBox.waveHeight;
			}

			PointF topLeft = new PointF(leftEdge, topEdge);
			PointF bottomLeft = new PointF(leftEdge, bottomEdge);
			PointF topRight = new PointF(rightEdge, topEdge);
			PointF bottomRight = new PointF(rightEdge, bottomEdge);

			// Corners run clockwise. The offset moves the inner path inside each side: down 1 on
			// the top, left 0.5 on the right, up 0.5 on the bottom, right 1 on the left.
			PreviewBox.GenerateEdge(this.graphicsPath, this.controlsPath, topLeft, topRight, this.topEdgeBroken, 1.0f);
			PreviewBox.GenerateEdge(this.graphicsPath, this.controlsPath, topRight, bottomRight, this.rightEdgeBroken, -0.5f);
			PreviewBox.GenerateEdge(this.graphicsPath, this.controlsPath, bottomRight, bottomLeft, this.bottomEdgeBroken, -0.5f);
			PreviewBox.GenerateEdge(this.graphicsPath, this.controlsPath, bottomLeft, topLeft, this.leftEdgeBroken, 1.0f);

			this.graphicsPath.CloseFigure();
			this.controlsPath.CloseFigure();
		}

		/// <summary>
		/// Adds one side to both paths. On offsetPath the side is shifted across by offset and
		/// shortened by its absolute value at each end, so adjacent sides meet inside the corner.
		/// The side is treated as vertical when its Y span exceeds its X span.
		/// </summary>
		private static void GenerateEdge(
			GraphicsPath path,
			GraphicsPath offsetPath,
			PointF startPoint,
			PointF endPoint,
			bool edgeBroken,
			float offset)
		{
			float deltaX = endPoint.X - startPoint.X;
			float deltaY = endPoint.Y - startPoint.Y;

			if (!edgeBroken)
			{
				path.AddLine(startPoint, endPoint);

				if (Math.Abs(deltaY) > Math.Abs(deltaX))
				{
					int direction = (deltaY > 0.0f) ? 1 : -1;

					offsetPath.AddLine(
						startPoint.X + offset,
						startPoint.Y + direction * Math.Abs(offset),
						endPoint.X + offset,
						endPoint.Y - direction * Math.Abs(offset));
				}
				else
				{
					int direction = (deltaX > 0.0f) ? 1 : -1;

					offsetPath.AddLine(
						startPoint.X + direction * Math.Abs(offset),
						startPoint.Y + offset,
						endPoint.X - direction * Math.Abs(offset),
						endPoint.Y + offset);
				}
			}
			else
			{
				if (Math.Abs(deltaY) > Math.Abs(deltaX))
				{
					// Waves fill the length left after both indents. Length 100 gives (100-20)/10
					// = 8 waves; length 95 gives 7.5, truncated to 7.
					int waveCount = (int)Math.Truncate((Math.Abs(deltaY) - 2 * PreviewBox.edgeIndent) / PreviewBox.waveLength);

					float x = startPoint.X;
					float y = startPoint.Y;
					int direction = (deltaY > 0.0f) ? 1 : -1;

					float offsetDelta = direction * 0 * Math.Abs(offset);

					float waveLength = direction * PreviewBox.waveLength;
					// The leftover length is split evenly between the two straight ends: 95 - 70 =
					// 25, so each end runs 12.5.
					float endIndent = (deltaY - waveLength * waveCount) / 2.0f;

					path.AddLine(x, y, x, y + endIndent);
					offsetPath.AddLine(x + offset, y + direction * Math.Abs(offset), x + offset, y + endIndent - offsetDelta);

					y += endIndent;

					for (int i = 0; i < waveCount; i++)
					{
						// Crest height follows a tent over the waves. With 8 waves, i = 0 gives 0,
						// i = 4 gives the full waveHeight and i = 7 gives a quarter, so the tear
						// is deepest mid-side.
						float localOffset = (float)(1.0 - Math.Abs(1 - i / (waveCount / 2.0))) * direction * PreviewBox.waveHeight;
						// Each wave is four segments: out to one side at a quarter length, back to
						// the line at half, out to the other side at three quarters, and back at
						// full length.
						path.AddLine(x, y, x - localOffset, y + waveLength / 4.0f);
						offsetPath.AddLine(x + offset, y - offsetDelta, x + offset - localOffset, y + waveLength / 4.0f);

						path.AddLine(x - localOffset, y + waveLength / 4.0f, x, y + waveLength / 2.0f);
						offsetPath.AddLine(x + offset - localOffset, y + waveLength / 4.0f, x + offset, y + waveLength / 2.0f);

						path.AddLine(x, y + waveLength / 2.0f, x + localOffset, y + 3.0f * waveLength / 4.0f);
						offsetPath.AddLine(x + offset, y + waveLength / 2.0f, x + offset + localOffset, y + 3.0f * waveLength / 4.0f);

						path.AddLine(x + localOffset, y + 3.0f * waveLength / 4.0f, x, y + waveLength);
						offsetPath.AddLine(x + offset + localOffset, y + 3.0f * waveLength / 4.0f, x + offset, y + waveLength - offsetDelta);

						y += waveLength;
					}

					// The final straight run closes any rounding gap and lands exactly on the
					// corner.
					path.AddLine(x, y, endPoint.X, endPoint.Y);
					offsetPath.AddLine(
						x + offset,
						y - offsetDelta,
						endPoint.X + offset,
						endPoint.Y - direction * Math.Abs(offset));
				}
				else
				{
					// Same layout as the vertical case, with X and Y swapped. A crest is
					// subtracted from Y, so on the top side, drawn left to right, the first swing
					// goes upward into the space freed by the inset.
					int waveCount = (int)Math.Truncate((Math.Abs(deltaX) - 2 * PreviewBox.edgeIndent) / PreviewBox.waveLength);

					float x = startPoint.X;
					float y = startPoint.Y;
					int direction = (deltaX > 0.0f) ? 1 : -1;

					float offsetDelta = direction * 0 * Math.Abs(offset);

					float waveLength = direction * PreviewBox.waveLength;
					float endIndent = (deltaX - waveLength * waveCount) / 2.0f;

					path.AddLine(x, y, x + endIndent, y);
					offsetPath.AddLine(x + direction * Math.Abs(offset), y + offset, x + endIndent - offsetDelta, y + offset);

					x += endIndent;

					for (int i = 0; i < waveCount; i++)
					{
						float localOffset = (float)(1.0 - Math.Abs(1 - i / (waveCount / 2.0))) * direction * PreviewBox.waveHeight;
						path.AddLine(x, y, x + waveLength / 4.0f, y - localOffset);
						offsetPath.AddLine(x - offsetDelta, y + offset, x + waveLength / 4.0f, y + offset - localOffset);

						path.AddLine(x + waveLength / 4.0f, y - localOffset, x + waveLength / 2.0f, y);
						offsetPath.AddLine(x + waveLength / 4.0f, y + offset - localOffset, x + waveLength / 2.0f, y + offset);

						path.AddLine(x + waveLength / 2.0f, y, x + 3.0f * waveLength / 4.0f, y + localOffset);
						offsetPath.AddLine(x + waveLength / 2.0f, y + offset, x + 3.0f * waveLength / 4.0f, y + offset + localOffset);

						path.AddLine(x + 3.0f * waveLength / 4.0f, y + localOffset, x + waveLength, y);
						offsetPath.AddLine(x + 3.0f * waveLength / 4.0f, y + offset + localOffset, x + waveLength - offsetDelta, y + offset);

						x += waveLength;
					}

					path.AddLine(x, y, endPoint.X, endPoint.Y);
					offsetPath.AddLine(
						x - offsetDelta,
						y + offset,
						endPoint.X - direction * Math.Abs(offset),
						endPoint.Y + offset);
				}
			}
		}

		#region IDisposable implementation

		/// <summary>
		/// Both paths are owned by this panel and are disposed only on explicit disposal, not on
		/// finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			if (disposing)
			{
				this.graphicsPath.Dispose();
				this.controlsPath.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Designer supporting
		
		private void InitializeComponent()
		{
			// Suspend layout
			this.SuspendLayout();

			// Preview box
			this.Name = "PreviewBox";

			// Resume layout
			this.ResumeLayout(false);
		}

		#endregion
	}
}
