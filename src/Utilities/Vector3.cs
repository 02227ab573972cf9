using System.Drawing;

namespace Vellelor.Utilities
{
	/// <summary>
	/// Integer vector in three dimensions; a colour becomes (R, G, B).
	/// </summary>
	public struct Vector3
	{
		private int x;
		private int y;
		private int z;

		public int X
		{
			get { return this.x; }
		}

		public int Y
		{
			get { return this.y; }
		}

		public int Z
		{
			get { return this.z; }
		}

		public static Vector3 FromXyz(int x, int y, int z)
		{
			Vector3 vector = new Vector3();
			vector.x = x;
			vector.y = y;
			vector.z = z;
			return vector;
		}

		public static Vector3 FromColor(Color color)
		{
			return FromXyz(color.R, color.G, color.B);
		}
	}
}
