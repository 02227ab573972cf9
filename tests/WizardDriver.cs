using System;
using System.Windows.Forms;
using Vellelor.Wizards;

namespace Vellelor.Tests
{
    /// <summary>
    /// The main window as Program starts it, driven through its navigation buttons and the
    /// current page's controls.
    /// </summary>
    internal sealed class WizardDriver : IDisposable
    {
        public readonly MainForm Form;

        public WizardDriver()
        {
            TestFolders.Use();
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
        }

        public Logic.Controller Controller
        {
            get { return (Logic.Controller)Form.Wizard.Controller; }
        }

        public string Page
        {
            get { return Form.Wizard.Page.Name; }
        }

        public bool CanNext
        {
            get { return Form.Wizard.navigation.Next.Enabled; }
        }

        public bool CanBack
        {
            get { return Form.Wizard.navigation.Back.Enabled; }
        }

        public WizardDriver Next()
        {
            Form.Wizard.navigation.Next.PerformClick();
            Application.DoEvents();
            return this;
        }

        public WizardDriver Back()
        {
            Form.Wizard.navigation.Back.PerformClick();
            Application.DoEvents();
            return this;
        }

        /// <summary>
        /// Leaves the current control, as a click elsewhere would, so its bindings are written.
        /// </summary>
        public WizardDriver Validate()
        {
            Form.Wizard.Page.ValidateChildren();
            return this;
        }

        /// <summary>
        /// Prints the palette and waits for the printing worker to finish.
        /// </summary>
        public WizardDriver Print()
        {
            Get<Button>("buttonPrint").PerformClick();
            for (int i = 0; i < 600 && !Get<Button>("buttonPrint").Enabled; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Application.DoEvents();
            return this;
        }

        /// <summary>
        /// Types the cell's row and column on Match Color.
        /// </summary>
        public WizardDriver Match(Palettes.Cell cell)
        {
            Get<TextBox>("textRow").Text = Controller.Renderer.RowConverter.ToString(cell.Row);
            Get<TextBox>("textColumn").Text = Controller.Renderer.ColumnConverter.ToString(cell.Column);
            Application.DoEvents();
            return this;
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Find(Form.Wizard.Page, name);
        }

        /// <summary>
        /// Picks the printer on Select Printer and goes on to Select Theme.
        /// </summary>
        public WizardDriver ToSelectTheme(string printer)
        {
            if (Page == "pageWelcome") Next();
            ComboBox combo = Get<ComboBox>("comboPrinter");
            combo.SelectedIndex = Array.FindIndex(Controller.Printers, p => p.Name == printer);
            return Next();
        }

        public void Dispose()
        {
            Form.Dispose();
        }

        private static Control Find(Control control, string name)
        {
            if (control.Name == name) return control;
            foreach (Control child in control.Controls)
            {
                Control found = Find(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
