using System.ComponentModel.Design;

namespace Vellelor.Wizards
{
	/// <summary>
	/// Adds no behaviour beyond ComponentDesigner.
	/// </summary>
	public class ControllerDesigner : ComponentDesigner
	{
	}
}
