/*
 * A designable wizard component that decides which page comes next, whether each navigation step
 * is allowed, and how finish and cancel go. Each query first gives the wizard's current page and
 * then the overridable On hook the chance to set Handled on shared event args. If neither does, a
 * default rule over the ordered Pages and the wizard's history applies. In design mode the hooks
 * are skipped, so only the defaults run. The wizard is attached through SetWizard and must be set
 * before the Can, Next and Back methods run, since they read its current page.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vellelor.Wizards
{
	[Designer(typeof(ControllerDesigner))]
	public class Controller : Component
	{
		[NonSerialized]
		private Wizard wizard = null;
		private LayouterCollection layouters = null;
		private PageCollection pages = null;

		public Controller() : base()
		{
			this.layouters = new LayouterCollection();
			this.pages = new PageCollection(this);
		}

		public Controller(IContainer container) : this()
		{
			if (container == null)
			{
				throw new System.ArgumentNullException("container");
			}
			container.Add(this);
		}

		[Browsable(false), Category("Wizard")]
		public Wizard Wizard
		{
			get { return this.wizard; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Wizard")]
		public PageCollection Pages
		{
			get { return this.pages; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Wizard")]
		public LayouterCollection Layouters
		{
			get { return this.layouters; }
		}

		public Page Start()
		{
			StepEventArgs args = new StepEventArgs();
			// Start consults only the OnStart hook; with no handler and no pages it returns null.
			if (!DesignMode)
			{
				this.OnStart(args);
			}

			if (args.Handled)
			{
				return args.Page;
			}
			
			if (this.pages.Count > 0)
			{
				return this.pages[0];
			}

			return null;
		}

		public bool CanNext()
		{
			CanEventArgs args = new CanEventArgs();
			if (!DesignMode)
			{
				if (this.Wizard.Page != null)
				{
					this.Wizard.Page.CanNext(args);
				}
				// Runs after the page's handler, so an override sees and may replace the page's
				// answer.
				this.OnCanNext(args);
			}

			if (args.Handled)
			{
				return args.Can;
			}

			Page current = this.Wizard.Page;
			int index = pages.IndexOf(current);
			if (index + 1 < pages.Count)
			{
				return true;
			}

			return false;
		}

		public Page Next()
		{
			StepEventArgs args = new StepEventArgs();
			if (!DesignMode)
			{
				if (this.Wizard.Page != null)
				{
					this.Wizard.Page.Next(args);
				}
				this.OnNext(args);
			}

			if (args.Handled)
			{
				return args.Page;
			}

			Page current = this.Wizard.Page;
			// A current page missing from Pages gives index -1, so the default step goes to
			// pages[0].
			int index = pages.IndexOf(current);
			if (index + 1 < pages.Count)
			{
				return pages[index + 1];
			}

			return null;
		}

		public bool CanBack()
		{
			CanEventArgs args = new CanEventArgs();
			if (!DesignMode)
			{
				if (this.Wizard.Page != null)
				{
					this.Wizard.Page.CanBack(args);
				}
				this.OnCanBack(args);
			}

			if (args.Handled)
			{
				return args.Can;
			}

			Page current = this.Wizard.Page;
			ReadOnlyCollection<Page> history = this.Wizard.History;
			// Any earlier history entry allows going back, even on the first page in Pages.
			if (history.Count > 1)
			{
				return true;
			}
			int index = pages.IndexOf(current);
			if (index > 0)
			{
				return true;
			}

			return false;
		}

		public Page Back()
		{
			StepEventArgs args = new StepEventArgs();
			if (!DesignMode)
			{
				if (this.Wizard.Page != null)
				{
					this.Wizard.Page.Back(args);
				}
				this.OnBack(args);
			}

			if (args.Handled)
			{
				return args.Page;
			}

			Page current = this.Wizard.Page;
			ReadOnlyCollection<Page> history = this.Wizard.History;
			if (history.Count > 1)
			{
				// Returns the entry before the last one in history rather than the previous page
				// in Pages order.
				return history[history.Count - 2];
			}
			int index = pages.IndexOf(current);
			if (index > 0)
			{
				return pages[index - 1];
			}

			return null;
		}

		public bool CanFinish()
		{
			CanEventArgs args = new CanEventArgs();
			if (!DesignMode)
			{
				if (this.Wizard.Page != null)
				{
					this.Wizard.Page.CanFinish(args);
				}
				this.OnCanFinish(args);
			}

			if (args.Handled)
			{
				return args.Can;
			}

			Page current = this.Wizard.Page;
			int index = pages.IndexOf(current);
			// True on the last page, and also when Pages is empty, since -1 + 1 >= 0.
			if (index + 1 >= pages.Count)
			{
				return true;
			}

			return false;
		}

		public void Finish()
		{
			// Finish calls no page handler; only OnFinish runs.
			EventArgs args = new EventArgs();
			if (!DesignMode)
			{
				this.OnFinish(args);
			}
		}

		public bool CanCancel()
		{
			CanEventArgs args = new CanEventArgs();
			if (!DesignMode)
			{
				if (this.Wizard.Page != null)
				{
					this.Wizard.Page.CanCancel(args);
				}
				this.OnCanCancel(args);
			}

			// Cancelling is allowed unless a handler decides otherwise.
			return args.Handled ? args.Can : true;
		}

		public bool Cancel()
		{
			CancelEventArgs args = new CancelEventArgs();
			if (!DesignMode)
			{
				this.OnCancel(args);
			}

			// A handler that sets Handled chooses the result through CancelEventArgs.Cancel;
			// otherwise the result is true.
			return args.Handled ? args.Cancel : true;
		}

		public void UpdateNavigation()
		{
			if (this.wizard != null)
			{
				// Does nothing until a wizard has been attached.
				this.wizard.UpdateNavigation();
			}
		}

		public void Layout(LayoutEventArgs levent)
		{
			LayouterEventArgs args = new LayouterEventArgs(this.pages);
			this.OnLayout(args);
		}

		protected virtual void OnStart(StepEventArgs e)
		{
		}

		protected virtual void OnNext(StepEventArgs e)
		{
		}

		protected virtual void OnBack(StepEventArgs e)
		{
		}

		protected virtual void OnFinish(EventArgs e)
		{
		}

		protected virtual void OnCancel(CancelEventArgs e)
		{
		}

		protected virtual void OnCanNext(CanEventArgs e)
		{
		}

		protected virtual void OnCanBack(CanEventArgs e)
		{
		}

		protected virtual void OnCanFinish(CanEventArgs e)
		{
		}

		protected virtual void OnCanCancel(CanEventArgs e)
		{
		}

		protected virtual void OnLayout(LayouterEventArgs e)
		{
			foreach (Layouter layouter in this.layouters)
			{
				// Each layouter gets the same args, in the order of the Layouters collection.
				layouter.OnLayout(e);
			}
		}

		internal void SetWizard(Wizard value)
		{
			this.wizard = value;
		}
	}
}
