/*
 * Wizard layout hooks: a Layouter component receives the wizard pages via OnLayout, and
 * HeaderLayouter scans them for the tallest header.
 */
using System.Drawing;

namespace Vellelor.Wizards
{
    public abstract class Layouter : System.ComponentModel.Component
    {
        public abstract void OnLayout(LayouterEventArgs e);
    }

    public class HeaderLayouter : Layouter
    {
        public override void OnLayout(LayouterEventArgs e)
        {
            // Determine maximum header size
            int maxHeight = 0;
            foreach (Page page in e.Pages)
            {
                if (page.Header != null)
                {
                    // Size.Empty asks for the unconstrained preferred size; pages without a header
                    // are skipped, so maxHeight stays 0 when none have one.
                    Size size = page.Header.GetPreferredSize(Size.Empty);
                    if (size.Height > maxHeight)
                        maxHeight = size.Height;
                }
            }

            foreach (Page page in e.Pages)
            {
                if (page.Header == null)
                    continue;
            }
        }
    }
}
