using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Per-pixel mask over a whole image: a pixel is solid when its alpha is above 0. MaskOffsetX/Y is
	/// where the owner's top-left lies in the mask (an animated owner points it at its current frame).
	/// </summary>
	public class PixMask
	{
		readonly Color[] pixels;

		internal readonly int Width;
		internal readonly int Height;

		public PixMask(PixImage image)
		{
			Width = image.Width;
			Height = image.Height;
			pixels = image.Pixels;
		}

		public int MaskOffsetX { get; set; }

		public int MaskOffsetY { get; set; }

		/// <summary>Whether the pixel at (x, y) relative to the owner is solid.</summary>
		internal bool IsSet(int x, int y)
		{
			x += MaskOffsetX;
			y += MaskOffsetY;
			return x >= 0 && y >= 0 && x < Width && y < Height && pixels[y * Width + x].A > 0;
		}

		/// <summary>Colour of the mask image's pixel at (x, y) relative to the owner.</summary>
		internal PixColor GetColor(int x, int y)
		{
			Color c = pixels[(y + MaskOffsetY) * Width + x + MaskOffsetX];
			return new PixColor(c.R, c.G, c.B, c.A);
		}
	}
}
