/*
 * Design-time designer that lets its control hold child controls.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Vellelor.Wizards
{
    public class WatermarkDesigner : ParentControlDesigner
    {
        public WatermarkDesigner() : base() { }
    }
}
