/*
 * A fixed-size array wrapper of at least three slots, indexed directly, with a string form naming
 * its element type and size.
 */
using System;

namespace Vellelor.Utilities
{
	public class Polyhedron<T>
	{
		private T[] contents;

		public T this[int i]
		{
			get { return this.contents[i]; }
			set { this.contents[i] = value; }
		}

		public int Dimensions
		{
			get { return this.contents.Length; }
		}

		public override string ToString()
		{
			return this.GetType().Name + "=" + typeof(T).Name + "[" + this.contents.Length + "]";
		}

		public override int GetHashCode()
		{
			// Based on the array reference, so two instances with equal contents still hash
			// differently.
			return this.contents.GetHashCode();
		}

		public Polyhedron(int dimensions)
		{
			if (dimensions < 3)
			{
				throw new ArgumentException("Number of dimensions must be greater then 2");
			}

			this.contents = new T[dimensions];
		}
	}
}
