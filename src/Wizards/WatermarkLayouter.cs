/*
 * Sizes pages in a wizard layout and declares an empty designer type. OnLayout scans every page
 * that has a watermark to find the widest preferred watermark width.
 */
using System.Drawing;
using System.ComponentModel.Design;

namespace Vellelor.Wizards
{
    public class WatermarkLayouter : Layouter
    {
        public override void OnLayout(LayouterEventArgs e)
        {
            int maxWidth = 0;


            foreach (Page page in e.Pages)
            {
                if (page.Watermark != null)
                {
                    // Size.Empty asks for the watermark's preferred size with no size limit.
                    Size pSize = page.Watermark.GetPreferredSize(Size.Empty);
                    if (pSize.Width > maxWidth)
                    {
                        maxWidth = pSize.Width;
                    }
                }
            }

            foreach (Page page in e.Pages)
            {
                if (page.Watermark != null)
                {
                }
            }
        }
    }

    /// <summary>
    /// Adds no members, so all design-time behaviour comes from ParentControlDesigner.
    /// </summary>
    public class NavigationDesigner : System.Windows.Forms.Design.ParentControlDesigner
    {
    }
}
