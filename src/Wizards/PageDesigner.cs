/*
 * Design-time designer for wizard pages that hides layout and ordering properties from the
 * designer when the page's parent component is a Controller.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Vellelor.Wizards
{
    public class PageDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Filtering after the base call lets it remove entries the base added. Location, TabIndex,
        /// Size and PanelAlign stay visible when the parent is anything other than a Controller.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            if (ParentComponent is global::Vellelor.Wizards.Controller)
            {
                if (properties.Contains("Location"))
                {
                    properties.Remove("Location");
                }

                if (properties.Contains("TabIndex"))
                {
                    properties.Remove("TabIndex");
                }

                if (properties.Contains("Size"))
                {
                    properties.Remove("Size");
                }

                if (properties.Contains("PanelAlign"))
                {
                    properties.Remove("PanelAlign");
                }
            }
        }
    }
}
