using System.Drawing;
using Vellelor.Palettes;
using Vellelor.Utilities;
using Xunit;

namespace Vellelor.Tests
{
    public class PaletteGeneratorTests
    {
        private static readonly Color Source = Color.FromArgb(200, 40, 40);

        [Fact]
        public void CoarsePaletteMarksTheAllowedCellNearestTheSource()
        {
            Palette palette = new CoarsePaletteGenerator(Source).Generate();

            Assert.Equal(new[] { Source }, palette.ReferenceColors);
            Assert.True(palette.IsCellAllowed(palette.MarkedCell));
            double nearest = Geometry.Distance(Source, palette[palette.MarkedCell].Color);
            int allowed = 0;
            for (int row = 0; row < palette.NumberOfRows; row++)
                for (int column = 0; column < palette.NumberOfColumns; column++)
                    if (palette.IsCellAllowed(new Cell(row, column)))
                    {
                        allowed++;
                        Assert.True(Geometry.Distance(Source, palette[row, column].Color) >= nearest);
                    }
            Assert.True(allowed > 20);
            Assert.False(palette.IsCellAllowed(new Cell(palette.NumberOfRows, 0)));
            Assert.False(palette.IsColumnValid(palette.NumberOfColumns));
        }

        [Fact]
        public void FinePaletteCentresOnTheMatchedColourInFiveGroups()
        {
            Color matched = Color.FromArgb(210, 50, 45);
            Palette palette = new FinePaletteGenerator(Source, matched).Generate();

            Assert.Equal(25, palette.NumberOfRows);
            Assert.Equal(5, palette.NumberOfColumns);
            Assert.Equal(new[] { Source, matched }, palette.ReferenceColors);
            Assert.Equal(4, palette.Groups.Length);
            Assert.True(palette.IsCellAllowed(palette.MarkedCell));
            Assert.True(Geometry.Distance(matched, palette[palette.MarkedCell].Color) < 20);

            // A match 30 degrees of hue away pulls the centre back, and every cell stays in range.
            palette = new FinePaletteGenerator(Source, Color.FromArgb(200, 120, 40)).Generate();
            for (int row = 0; row < palette.NumberOfRows; row++)
                for (int column = 0; column < palette.NumberOfColumns; column++)
                    Assert.True(palette.IsCellAllowed(new Cell(row, column)), row + "," + column);
        }

        [Fact]
        public void GroupBoundsEndOnTheirLastRowAndColumn()
        {
            Palette palette;
            using (var builder = new PaletteBuilder())
            {
                builder.SetColor(Source, 7, 8);
                builder.AddGroup(2, 1, 5, 3);
                builder.BeginGroup();
                builder.SetColor(Source, 4, 5);
                builder.SetColor(Source, 6, 7);
                builder.EndGroup();
                palette = builder.CreatePalette();
            }

            Assert.Equal(Rectangle.FromLTRB(1, 2, 3, 5), palette.Groups[0].Bounds);
            Assert.Equal(Rectangle.FromLTRB(5, 4, 7, 6), palette.Groups[1].Bounds);
        }
    }
}
