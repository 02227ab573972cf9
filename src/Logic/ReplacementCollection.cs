/*
 * Holds Replacement items in order, with bulk loading from a list or array and copying back out to
 * a new array.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellelor.Logic
{
	public class ReplacementCollection : Collection<Replacement>
	{
		public ReplacementCollection()
			: base() 
		{ 
		}

		public ReplacementCollection(IList<Replacement> source)
		{
			foreach(Replacement item in source)
			{
				this.Items.Add(item);
			}
		}

		public void AddRange(Replacement[] items)
		{
			foreach(Replacement item in items)
			{
				this.Items.Add(item);
			}
		}

		public Replacement[] ToArray()
		{
			// The array is sized to Count, so an empty collection yields an empty array.
			Replacement[] items = new Replacement[this.Count];

			this.CopyTo(items, 0);

			return items;
		}
	}
}
