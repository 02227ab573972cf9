/*
 * Writes a three-dimensional grid of RGB colours to a stream as either a bracketed text file or a
 * run of PJL set commands, picked by the Format value passed to Serialize. Both writers first
 * flatten the grid through the shared Convert helper into one planar byte array, all red bytes
 * first, then all green, then all blue, and differ only in how they print that array. Serialize
 * chooses the writer and hands it the grid taken from the ColorTransform.
 */
using System;
using System.Text;
using Vellelor.Printing;
using System.IO;

namespace Vellelor.Logic
{
    public static class ColorTransformSerializer
    {
        public enum Format : int
        {
            Cxf = 0,
            Pjl = 1,
        }

        private abstract class Formatter
        {
            /// <summary>
            /// Implementations wrap the caller's stream in a writer and dispose it when done, which
            /// also closes that stream.
            /// </summary>
            public abstract void Write(Stream stream, System.Drawing.Color[, ,] transform, Theme theme);

            /// <summary>
            /// Cell (i, j, k) goes to position o = i*l*s + j*s + k in each channel block. For a
            /// 2x2x2 grid the array holds 24 bytes: red at 0..7, green at 8..15 and blue at 16..23.
            /// </summary>
            protected static byte[] Convert(System.Drawing.Color[, ,] transform)
            {
                int w = transform.GetLength(0);
                int l = transform.GetLength(1);
                int s = transform.GetLength(2);
                int length = w * l * s * 3;
                byte[] data = new byte[length];
                int o = 0;
                int delta1 = 0;
                // Offset of the green block: one whole channel, w*l*s bytes, past the start.
                int delta2 = w * l * s;
                int delta3 = w * l * s * 2;
                for (int i = 0; i < w; i++)
                {
                    for (int j = 0; j < l; j++)
                    {
                        for (int k = 0; k < s; k++)
                        {
                            System.Drawing.Color color = transform[i, j, k];
                            data[o + delta1] = color.R;
                            data[o + delta2] = color.G;
                            data[o + delta3] = color.B;
                            o++;
                        }
                    }
                }
                return data;
            }
        }

        #region Cxf Formatter
        private class CxfFormatter : Formatter
        {
            public override void Write(Stream stream, System.Drawing.Color[, ,] transform, Theme theme)
            {
                // ASCII encoding turns any non-ASCII character, for example in the theme name,
                // into '?'.
                using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII))
                {
                    WriteHeader(writer, transform, theme);
                    WriteTransform(writer, transform);
                }
            }

            private static void WriteHeader(StreamWriter writer, System.Drawing.Color[, ,] transform, Theme theme)
            {
                writer.WriteLine("[Color Transform]");
                writer.WriteLine("Transform Type Sig        =3D3D");
                // Only the first dimension is printed, so the header describes the grid as if all
                // three sides were that length.
                writer.WriteLine("Color Transform Dimension =DIM{0:d}", transform.GetLength(0));
                writer.WriteLine("[Source Color Specification]");
                writer.WriteLine("Color Space Signature     =RGB");
                writer.WriteLine("[Destination Color Specification]");
                writer.WriteLine("Color Space Signature     =RGB");
                // The theme's BaseTheme is written using its default string form.
                writer.WriteLine("Color Rendering Treatment ={0}", theme.BaseTheme);
                writer.WriteLine("Halftone                  =SRC");
                writer.WriteLine("Gloss Mode                =SRC");
            }

            /// <summary>
            /// Prints the planar bytes as rows of GetLength(0) values, each right-aligned to width
            /// 3 and followed by a comma, the last one included. A blank line follows every
            /// GetLength(0) rows unless the data has ended. With a 17-sided grid that is 14739
            /// bytes in 867 rows, grouped into blocks of 17 rows.
            /// </summary>
            private static void WriteTransform(StreamWriter writer, System.Drawing.Color[, ,] transform)
            {
                byte[] data = Convert(transform);
                int dataLength = data.Length;
                writer.WriteLine("const ubyte rgb2rgb[{0}] =", dataLength);
                writer.WriteLine("{");
                int start = 0;
                int rowCount = 0;
                while (start < dataLength)
                {
                    int i;
                    // The second test stops a short final row at the end of the data.
                    for (i = 0; (i < transform.GetLength(0)) && (start + i < dataLength); i++)
                    {
                        writer.Write("{0,3},", data[start + i]);
                    }
                    writer.WriteLine();
                    rowCount++;
                    if ((rowCount % transform.GetLength(0)) == 0)
                    {
                        // This check stops a blank line from being printed just before the closing
                        // brace.
                        if (start + i < dataLength)
                        {
                            writer.WriteLine();
                        }
                    }
                    start += i;
                }
                writer.WriteLine("}");
            }
        }
        #endregion

        #region Pjl Formatter
        private class PjlFormatter : Formatter
        {
            public override void Write(Stream stream, System.Drawing.Color[, ,] transform, Theme theme)
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    byte[] data = Convert(transform);
                    int dataLength = data.Length;
                    int offset = 0;
                    while (offset < dataLength)
                    {
                        StringBuilder sb = new StringBuilder();
                        int chunk;
                        // Each command carries at most 17 comma-separated values, each padded to
                        // width 3; the last chunk can be shorter. A 17-sided grid's 14739 bytes
                        // make exactly 867 commands.
                        for (chunk = 0; (chunk < 17) && offset + chunk < dataLength; chunk++)
                        {
                            if (chunk != 0) sb.Append(",");
                            sb.AppendFormat("{0,3}", data[offset + chunk]);
                        }
                        // The chunk is wrapped in double quotes and sent as the string value of
                        // the CustomColor option in a Set command.
                        Pjl.WriteCommand(writer, Pjl.Commands.Set, Pjl.CreateOption<string>(Pjl.Options.CustomColor, String.Concat("\"", sb, "\"")));
                        offset += chunk;
                    }
                }
            }
        }
        #endregion

        public static void Serialize(ColorTransform transform, Theme theme, Stream stream, Format format)
        {
            Formatter formatter = null;
            // Any value outside the two known formats leaves formatter null, so nothing is written
            // and the stream is not touched or closed.
            switch (format)
            {
                case Format.Pjl:
                    formatter = new PjlFormatter();
                    break;
                case Format.Cxf:
                    formatter = new CxfFormatter();
                    break;
                default:
                    break;
            }
            if (formatter != null)
            {
                formatter.Write(stream, transform.Transform, theme);
            }
        }
    }
}
