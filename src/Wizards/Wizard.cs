using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellelor.Wizards
{
	/// <summary>
	/// Shows the pages of its Controller one at a time above the navigation bar. Next commits and
	/// deactivates the current page, then sets up and activates the page the controller picks;
	/// Back rolls the current page back and activates the chosen page again without a new setup.
	/// </summary>
	[Designer(typeof(WizardDesigner))]
	public class Wizard : UserControl
	{
		internal Navigation navigation;
		private Controller controller;
		private Page page;
		private List<Page> history = new List<Page>();

		public Wizard()
		{
			this.navigation = new Navigation();
			this.navigation.Dock = DockStyle.Bottom;
			this.navigation.BackEvent += this.navigation_BackEvent;
			this.navigation.NextEvent += this.navigation_NextEvent;
			this.navigation.CancelEvent += this.navigation_CancelEvent;
			this.Controls.Add(this.navigation);
		}

		/// <summary>
		/// Hands the controller to every page before the page gets its binding context, since the
		/// pages bind to "Controller.…", then starts at the controller's first page.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Controller Controller
		{
			get { return this.controller; }
			set
			{
				this.controller = value;
				this.controller.SetWizard(this);
				foreach (Page child in this.controller.Pages)
				{
					child.Controller = this.controller;
					child.Dock = DockStyle.Fill;
					child.BindingContext = new BindingContext();
				}
				this.ClearHistory();
				this.page = null;
				EnterPage(this.controller.Start());
			}
		}

		[Browsable(false)]
		public Page Page
		{
			get { return this.page; }
		}

		/// <summary>
		/// The visited pages, the current one last.
		/// </summary>
		[Browsable(false)]
		public ReadOnlyCollection<Page> History
		{
			get { return this.history.AsReadOnly(); }
		}

		public void ClearHistory()
		{
			this.history.Clear();
			if (this.page != null)
			{
				this.history.Add(this.page);
			}
		}

		public void UpdateNavigation()
		{
			if (this.controller == null || this.page == null)
			{
				return;
			}
			this.navigation.Finish = this.controller.CanFinish();
			this.navigation.Back.Enabled = this.controller.CanBack();
			this.navigation.Next.Enabled = this.navigation.Finish || this.controller.CanNext();
			this.navigation.Cancel.Enabled = this.controller.CanCancel();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (this.controller != null)
			{
				this.controller.Layout(e);
			}
		}

		private void EnterPage(Page next)
		{
			if (next != null)
			{
				next.Setup(EventArgs.Empty);
				this.history.Add(next);
				Show(next);
			}
		}

		private void Show(Page next)
		{
			// Only the current page is a child, so no hidden page's controls are validated.
			if (this.page != null)
			{
				this.Controls.Remove(this.page);
			}
			this.page = next;
			next.Activate(EventArgs.Empty);
			next.ReadDataBindings();
			this.Controls.Add(next);
			next.BringToFront();
			UpdateNavigation();
		}

		private void navigation_NextEvent(object sender, EventArgs e)
		{
			this.page.ValidateChildren();
			if (this.navigation.Finish)
			{
				this.page.Commit(EventArgs.Empty);
				this.controller.Finish();
				Close();
				return;
			}
			if (!this.controller.CanNext())
			{
				return;
			}
			Page next = this.controller.Next();
			if (next != null)
			{
				this.page.Commit(EventArgs.Empty);
				this.page.Deactivate(EventArgs.Empty);
				EnterPage(next);
			}
		}

		private void navigation_BackEvent(object sender, EventArgs e)
		{
			if (!this.controller.CanBack())
			{
				return;
			}
			Page previous = this.controller.Back();
			if (previous != null)
			{
				this.page.Rollback(EventArgs.Empty);
				this.page.Deactivate(EventArgs.Empty);
				this.history.RemoveAt(this.history.Count - 1);
				int index = this.history.LastIndexOf(previous);
				if (index >= 0)
				{
					this.history.RemoveRange(index + 1, this.history.Count - index - 1);
				}
				else
				{
					this.history.Add(previous);
				}
				Show(previous);
			}
		}

		private void navigation_CancelEvent(object sender, EventArgs e)
		{
			if (this.controller.Cancel())
			{
				Close();
			}
		}

		private void Close()
		{
			Form form = this.FindForm();
			if (form != null)
			{
				form.Close();
			}
		}
	}
}
