/*
 * Holds a fixed pair of colours, a source and a target, set once in the constructor and readable
 * only through the two getters.
 */
using System.Drawing;

namespace Vellelor.Logic
{
    public class Replacement
    {
        /// <summary>
        /// Both fields are assigned only in the constructor, so a Replacement never changes.
        /// </summary>
        private Color sourceColor;
        private Color targetColor;

        public Replacement(Color sourceColor, Color targetColor)
        {
            this.sourceColor = sourceColor;
            this.targetColor = targetColor;
        }

        public Color SourceColor
        {
            get
            {
                return this.sourceColor;
            }
        }

        public Color TargetColor
        {
            get
            {
                return this.targetColor;
            }
        }
    }
}
