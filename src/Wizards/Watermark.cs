using System.ComponentModel;
using System.Windows.Forms;

namespace Vellelor.Wizards
{
	/// <summary>
	/// The band at the left of a page; it holds whatever the page puts into it.
	/// </summary>
	[Designer(typeof(WatermarkDesigner))]
	public class Watermark : Panel
	{
	}
}
