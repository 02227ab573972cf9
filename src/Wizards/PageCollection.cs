using System.Collections.ObjectModel;

namespace Vellelor.Wizards
{
	/// <summary>
	/// The pages of a controller, in the order the wizard steps through them by default.
	/// </summary>
	public class PageCollection : Collection<Page>
	{
		private Controller owner;

		public PageCollection(Controller owner)
		{
			this.owner = owner;
		}

		public void AddRange(Page[] items)
		{
			foreach (Page page in items)
			{
				this.Add(page);
			}
		}
	}
}
