/*
 * Holds an RGBA colour as bytes; every constructor ends in the int one, which clamps each
 * component.
 */
using System;

namespace PixelEngine
{
	/// <summary>An RGBA colour, 0-255 per component, not premultiplied.</summary>
	public struct PixColor
	{
		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		public PixColor(int r, int g, int b, int a)
		{
			R = ToByte(r);
			G = ToByte(g);
			B = ToByte(b);
			A = ToByte(a);
		}

		public PixColor(int r, int g, int b) : this(r, g, b, 255)
		{
		}

		public PixColor(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		/// <summary>
		/// Floats are scaled by 255 and rounded, so 1.2 gives 306, which is then clamped to 255.
		/// </summary>
		public PixColor(float r, float g, float b, float a)
			: this((int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255), (int)Math.Round(a * 255))
		{
		}

		public static PixColor Black { get { return new PixColor(0, 0, 0, 255); } }
		public static PixColor White { get { return new PixColor(255, 255, 255, 255); } }
		public static PixColor Transparent { get { return new PixColor(0, 0, 0, 0); } }

		public Microsoft.Xna.Framework.Color ToColor()
		{
			return new Microsoft.Xna.Framework.Color(R, G, B, A);
		}

		/// <summary>
		/// Clamping keeps out-of-range values at the nearest end: 300 becomes 255, not the 44 a
		/// plain byte cast would wrap to.
		/// </summary>
		static byte ToByte(int value)
		{
			return (byte)Math.Clamp(value, 0, 255);
		}
	}
}
