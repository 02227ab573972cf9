using System;
using System.Text;

namespace Vellelor.Utilities
{
	public static class Tools
	{
		/// <summary>
		/// One byte per character, the low 8 bits of each, so the byte count equals the string's
		/// length as the PCL and PJL writers expect.
		/// </summary>
		public static byte[] StringToBytes(string text)
		{
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				bytes[i] = (byte)text[i];
			}
			return bytes;
		}

		/// <summary>
		/// Two hex digits per byte, each followed by a space.
		/// </summary>
		public static string BytesToHexString(byte[] bytes, int index, int length)
		{
			StringBuilder builder = new StringBuilder(length * 3);
			for (int i = index; i < index + length; i++)
			{
				builder.AppendFormat("{0:X2} ", bytes[i]);
			}
			return builder.ToString();
		}
	}
}
