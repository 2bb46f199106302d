/*
 * Small numeric helpers; AppendNumber writes an integer's digits into a StringBuilder itself
 * instead of formatting a string.
 */
using System.Text;

namespace PixelEngine
{
	public static class PixUtil
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float Lerp(float from, float to, float amount)
		{
			return from + (to - from) * amount;
		}

		public static void AppendNumber(StringBuilder sb, int number)
		{
			AppendNumber(sb, number, 1);
		}

		/// <summary>Appends the number, zero-padded to minDigits, without allocating.</summary>
		public static void AppendNumber(StringBuilder sb, int number, int minDigits)
		{
			// Widening to long lets int.MinValue be negated without overflow.
			long value = number;
			if (value < 0)
			{
				sb.Append('-');
				value = -value;
			}

			int start = sb.Length;
			do
			{
				// Inserting each digit at start puts earlier, lower digits after it, so 42 builds
				// "2" then "42".
				sb.Insert(start, (char)('0' + value % 10));
				value /= 10;
			} while (value > 0);

			// Padding goes after any minus sign, because start was taken after the sign: -7 with
			// minDigits 3 gives "-007".
			while (sb.Length - start < minDigits)
			{
				sb.Insert(start, '0');
			}
		}
	}
}
