using System;

namespace Vellelor.Wizards
{
	public class LayouterEventArgs : EventArgs
	{
		private PageCollection pages;

		public LayouterEventArgs(PageCollection pages)
		{
			this.pages = pages;
		}

		public PageCollection Pages
		{
			get { return pages; }
		}
	}
}
