using System;
using System.Drawing;
using System.Windows.Forms;
using Vellelor.Wizards;

namespace Vellelor
{
	/// <summary>
	/// The main window: a wizard run by a new Logic.Controller. It closes on Finish or Cancel;
	/// closed in the middle of a pass that changed a theme, it asks first.
	/// </summary>
	public class MainForm : Form
	{
		private Wizard wizard;
		private Logic.Controller controller;

		public MainForm()
		{
			this.Text = "Vellelor";
			this.ClientSize = new Size(640, 480);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.controller = new Logic.Controller();
			this.wizard = new Wizard();
			this.wizard.Dock = DockStyle.Fill;
			this.Controls.Add(this.wizard);
			this.wizard.Controller = this.controller;
		}

		public Wizard Wizard
		{
			get { return this.wizard; }
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (this.controller.IsModified &&
				MessageBox.Show(this, "The theme has not been saved. Close anyway?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				e.Cancel = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.controller.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
