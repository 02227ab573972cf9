/*
 * Design-time support for the wizard: it accepts only pages as children and passes clicks on the
 * enabled Next and Back buttons through to the control.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vellelor.Wizards
{
	public class WizardDesigner : ParentControlDesigner
	{
		public override bool CanParent(Control control)
		{
			return (control as Page) != null;
		}

		public override bool CanParent(ControlDesigner controlDesigner)
		{
			return (controlDesigner as PageDesigner) != null;
		}

		protected override bool GetHitTest(Point point)
		{
			Wizard wizard = this.Control as Wizard;

			if (wizard.navigation.Next.Enabled)
			{
				Rectangle next = wizard.navigation.Next.ClientRectangle;

				// The hit-test point is in screen coordinates, so it is converted to the button's
				// client space first.
				if (next.Contains(wizard.navigation.Next.PointToClient(point)))
				{
					return true;
				}
			}

			if (wizard.navigation.Back.Enabled)
			{
				if (wizard.navigation.Back.ClientRectangle.Contains(wizard.navigation.Back.PointToClient(point)))
				{
					return true;
				}
			}

			return false;
		}
	}
}
