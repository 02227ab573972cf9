using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellelor.Wizards
{
	/// <summary>
	/// The band at the top of a page that shows an image.
	/// </summary>
	[Designer(typeof(HeaderDesigner))]
	public class Header : UserControl
	{
		private Image image;

		public Header()
		{
			this.DoubleBuffered = true;
		}

		[DefaultValue(null)]
		public Image Image
		{
			get { return this.image; }
			set
			{
				this.image = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// As large as its image; without one, as it is.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			return this.image != null ? this.image.Size : this.Size;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.image != null)
			{
				e.Graphics.DrawImage(this.image, 0, 0, this.image.Width, this.image.Height);
			}
		}
	}
}
