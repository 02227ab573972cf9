using System.Drawing;

namespace Vellelor.Logic
{
	/// <summary>
	/// A colour lookup table: the output colour at each node of the RGB grid.
	/// </summary>
	public class ColorTransform
	{
		private Color[, ,] transform;

		public ColorTransform(Color[, ,] transform)
		{
			this.transform = transform;
		}

		public Color[, ,] Transform
		{
			get { return this.transform; }
		}
	}
}
