using System.Collections.Generic;

namespace Vellelor.Logic
{
	/// <summary>
	/// The undo stack of the wizard's steps: each step pushes how to roll back what it changed.
	/// </summary>
	public class History
	{
		public delegate void Action();

		private Stack<KeyValuePair<string, Action>> entries = new Stack<KeyValuePair<string, Action>>();

		public void Push(string name, Action rollback)
		{
			entries.Push(new KeyValuePair<string, Action>(name, rollback));
		}

		/// <summary>
		/// Runs the newest rollback and drops it; with nothing left it does nothing.
		/// </summary>
		public void Pop()
		{
			if (entries.Count > 0)
			{
				entries.Pop().Value();
			}
		}

		public void Clear()
		{
			entries.Clear();
		}
	}
}
