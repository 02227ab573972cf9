/*
 * A combo box whose drop-down list widens to fit its longest item and, in WndProc, moves left when
 * it would pass the right edge of the screen.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Vellelor.Utilities
{
	public class BetterComboBox : ComboBox
	{
		public BetterComboBox()
			: base()
		{
		}

		protected override void OnDropDown(EventArgs e)
		{
			using (Graphics graphics = this.CreateGraphics())
			{
				float maxWidth = 0;

				foreach (object item in this.Items)
				{
					string display;
					if (string.IsNullOrEmpty(this.DisplayMember))
					{
						display = item.ToString();
					}
					else
					{
						// When DisplayMember is set, the text is read by reflection from the
						// property of that name on each item.
						display = item.GetType().GetProperty(this.DisplayMember).GetValue(item, null).ToString();
					}
					maxWidth = Math.Max(maxWidth, graphics.MeasureString(display, this.Font).Width);
				}

				int totalHeight = ItemHeight * Items.Count;
				// A scroll bar appears once the items outgrow DropDownHeight, so its width is
				// added.
				if (totalHeight >= DropDownHeight)
				{
					maxWidth += SystemInformation.VerticalScrollBarWidth;
				}

				int width = (int)decimal.Round((decimal)maxWidth, 0);

				int maxSize = Math.Min(width, Screen.GetWorkingArea(this).Width);
				// Capped at the working area of the screen holding the control, but never narrower
				// than the box itself.
				DropDownWidth = Math.Max(this.Width, maxSize);
			}

			base.OnDropDown(e);
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == NativeMethods.WM_CTLCOLORLISTBOX)
			{
				Point screenPoint = this.PointToScreen(new Point(0, 0));
				int x = screenPoint.X;
				if (DropDownWidth > Screen.PrimaryScreen.WorkingArea.Width - x)
				{
					Rectangle rc = RectangleToScreen(this.ClientRectangle);
					int totalHeight = ItemHeight * Math.Min(Items.Count, MaxDropDownItems);

					int top = 0;

					if (totalHeight > Screen.PrimaryScreen.WorkingArea.Height - PointToScreen(new Point(0, 0)).Y)
					{
						top = rc.Top - totalHeight - 2;
					}
					else
					{
						top = rc.Bottom;
					}

					// Aligns the list's right edge with the control's: for x 1700, a
					// 200-pixel-wide box and DropDownWidth 400, left is 1700 - (400 - 200) = 1500.
					int left = rc.Left - (DropDownWidth - (rc.Right - x));

					NativeMethods.SetWindowPos(m.LParam, IntPtr.Zero,
						left, top,
						0, 0,
						NativeMethods.SWP_NOSIZE);
				}
			}

			base.WndProc(ref m);
		}

		static class NativeMethods
		{
			public const UInt32 WM_CTLCOLORLISTBOX = 0x0134;
			public const int SWP_NOSIZE = 0x0001;
			[DllImport("user32.dll")]
			public static extern bool SetWindowPos(
				[In] IntPtr hWnd,
				[In, Optional] IntPtr hWndInsertAfter,
				Int32 X,
				Int32 Y,
				Int32 cx,
				Int32 cy,
				uint uFlags);
		}
	}
}
