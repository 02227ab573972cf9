using System;
using System.Drawing;

namespace Vellelor.Palettes
{
	/// <summary>
	/// The drawing surface a palette renderer draws on: a screen or print Graphics, or a raw
	/// printer language stream. Select calls set the state that the later Draw and Fill calls use.
	/// </summary>
	public interface IContext : IDisposable
	{
		void BeginDocument();
		void BeginPage();
		void SelectFont(string family, float height);
		void SelectStringAlignment(ContentAlignment alignment);
		void SelectBrush(Color color);
		void SelectPen(Color color, float width);
		void DrawString(string text, RectangleF bounds);
		void DrawArc(RectangleF bounds, float startAngle, float sweepAngle);
		void DrawLine(PointF startPoint, PointF endPoint);
		void DrawRectangle(RectangleF bounds);
		void FillRectangle(RectangleF bounds);
		void FillEllipse(RectangleF bounds);
		void FillPolygon(PointF[] points);
		void EndPage();
		void EndDocument();
	}
}
