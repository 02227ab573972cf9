using System;
using System.Collections.ObjectModel;

namespace Vellelor.Wizards
{
	/// <summary>
	/// LayouterCollection
	/// </summary>
	[Serializable]
	public class LayouterCollection:Collection<Layouter>
	{
		/// <summary>
		/// Adds the items from the array.
		/// </summary>
		/// <param name="items">Layouter Array.</param>
		public void AddRange(Layouter[] items)
		{
			// A null array throws; duplicates and null items are added as given.
			foreach(Layouter l in items)
			{
				this.Items.Add(l);
			}
		}
	}
}
