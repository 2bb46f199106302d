using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
	/// <summary>A loaded image; Pixels (row-major) is kept only for readable images, else null.</summary>
	public class PixImage
	{
		public PixImage(Texture2D texture, Color[] pixels)
		{
			Texture = texture;
			Pixels = pixels;
		}

		public Texture2D Texture { get; }
		public Color[] Pixels { get; }
		public int Width { get { return Texture.Width; } }
		public int Height { get { return Texture.Height; } }
	}
}
