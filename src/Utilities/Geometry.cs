/*
 * Static math helpers: point and color distances, a triple product, signed triangle area, vector
 * length, clamping and a blend curve.
 */
using System;
using System.Drawing;

namespace Vellelor.Utilities
{
	public static class Geometry
	{
		public static double Distance(double x1, double y1, double x2, double y2)
		{
			return Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)));
		}

		public static double Distance(int x1, int y1, int z1, int x2, int y2, int z2)
		{
			return Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)) + ((z2 - z1) * (z2 - z1)));
		}

		public static double Distance(Color c1, Color c2)
		{
			// Treats colors as points in RGB space, so black against white gives about 441.7.
			return Geometry.Distance(c1.R, c1.G, c1.B, c2.R, c2.G, c2.B);
		}

		public static byte Clip(int value)
		{
			return (byte)(value < 0xFF ? value : 0xFF);
		}

		public static int Volume(Vector3 A, Vector3 B, Vector3 C)
		{
			Vector3 a = Vector3.FromXyz(
			    (A.Y * B.Z) - (A.Z * B.Y),
			    (A.Z * B.X) - (A.X * B.Z),
			    (A.X * B.Y) - (A.Y * B.X)
				);
			return (C.X * a.X) + (C.Y * a.Y) + (C.Z * a.Z);
		}

		public static double Area(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			// Signed area: for (0,0), (1,0), (0,1) only x2*y3 = 1 remains, giving 0.5, and
			// reversing the point order flips the sign.
			return ((-x2 * y1) + (x3 * y1) + (x1 * y2) - (x3 * y2) - (x1 * y3) + (x2 * y3)) / 2;
		}

		public static double Length(int x, int y, int z)
		{
			return Math.Sqrt((x * x) + (y * y) + (z * z));
		}

		public static double Blend(double x, double blend)
		{
			x = (x < 0.0f) ? 0.0f : x;
			x = (x > 1.0f) ? 1.0f : x;

			// The input is clamped to 0..1 first; with blend 0.5 and x 0.25 this gives 0.125 +
			// 0.03125 = 0.15625.
			return (blend * x) + ((1.0f - blend) * Math.Pow(x, 1.0f / blend));
		}
	}
}
