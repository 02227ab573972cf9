/*
 * Base for renderers that draw a Palette into a bounds rectangle through an IContext, with row and
 * column index converters shared by subclasses.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using Assembly = System.Reflection.Assembly;

namespace Vellelor.Palettes
{
    public abstract class PaletteRenderer
    {
        /// <summary>
        /// Each renderer instance gets its own converter objects; being readonly, the fields cannot
        /// be reassigned after construction.
        /// </summary>
        public readonly PaletteIndexConverter RowConverter = new PaletteRowConverter();
        public readonly PaletteIndexConverter ColumnConverter = new PaletteColumnConverter();

        protected PaletteRenderer() {}

        /// <summary>
        /// Takes existing measurements and returns the ones resulting from this draw.
        /// </summary>
        public abstract PaletteMeasurements Draw<Context> (Context context, Palette palette, Rectangle bounds, PaletteMeasurements measurements) where Context : IContext;

        public abstract void Draw<Context> (Context context, Palette palette, Rectangle bounds) where Context : IContext;
    }
}
