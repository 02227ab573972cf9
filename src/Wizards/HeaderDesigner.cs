/*
 * Design-time designer for the wizard header, letting it host child controls.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Vellelor.Wizards
{
    public class HeaderDesigner : ParentControlDesigner
    {
        #region Constructors
        public HeaderDesigner()
        {
        }
        #endregion
    }
}
