using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
	public static class PixImageGen
	{
		/// <summary>A readable 1x1 image of the colour, for solid fills.</summary>
		public static PixImage CreateSinglePixelImage(PixColor color)
		{
			Color[] pixels = { color.ToColor() };
			Texture2D texture = new Texture2D(PixGame.Instance.GraphicsDevice, 1, 1);
			texture.SetData(pixels);
			return new PixImage(texture, pixels);
		}
	}
}
