/*
 * Event argument types for wizard steps. Setting Cancel, Page or Can also sets Handled, so a
 * handler's answer can be told apart from an untouched default. StepDirectionEventArgs derives
 * directly from EventArgs, fixes its direction at construction and carries no Handled flag.
 */
using System;

namespace Vellelor.Wizards
{
	public class EventArgsBase : System.EventArgs
	{
		private bool handled = false;

		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}
	}

	public class CancelEventArgs : EventArgsBase
	{
		private bool cancel;

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; Handled = true; }
		}
	}

	public class StepEventArgs : EventArgsBase
	{
		private Page page = null;

		public Page Page
		{
			get { return page; }
			set { page = value; Handled = true; }
		}
	}

	public class CanEventArgs : EventArgsBase
	{
		private bool can = false;

		public bool Can
		{
			get { return can; }
			set { can = value; Handled = true; }
		}
	}

	public class StepDirectionEventArgs : EventArgs
	{
		StepDirection stepDirection;

		public StepDirectionEventArgs(StepDirection stepDirection)
		{
			this.stepDirection = stepDirection;
		}

		public StepDirection StepDirection
		{
			get { return stepDirection; }
		}
		
	}
}
