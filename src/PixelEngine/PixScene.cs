/*
 * Every call ends in a Batch.Draw or font.Draw on the game's shared SpriteBatch, so it only queues
 * a sprite. DrawImage shifts world coordinates by the camera, while the Absolute variants pass
 * screen coordinates straight through. FillRectangle tints one white pixel stretched over the
 * rectangle.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
	/// <summary>
	/// Immediate-mode drawing into the running SpriteBatch. Coordinates are pixels; depth runs from 0 (front)
	/// to 1 (back).
	/// </summary>
	public partial class PixScene
	{
		/// <summary>
		/// Created on the first FillRectangle and reused for every fill after that.
		/// </summary>
		PixImage whitePixel;

		static SpriteBatch Batch
		{
			get { return PixGame.Instance.SpriteBatch; }
		}

		/// <summary>World space: the camera is subtracted.</summary>
		public void DrawImage(PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale)
		{
			// Example: a sprite at world x 300 with CameraX 100 lands at screen x 200.
			Draw(image, x - PixGame.Instance.CameraX, y - PixGame.Instance.CameraY, srcRect, color, scale, depth, false);
		}

		/// <summary>Screen space, in front.</summary>
		public void DrawImageAbsolute(PixImage image, float x, float y, float scale, PixColor color)
		{
			// A null source rectangle draws the whole texture.
			Draw(image, x, y, null, color, scale, 0, false);
		}

		/// <summary>Screen space.</summary>
		public void DrawTextAbsolute(StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale)
		{
			DrawText(text.ToString(), font, x, y, color, scale, depth);
		}

		public void Draw(PixImage image, float screenX, float screenY, Rectangle? src, PixColor color, float scale, float depth, bool flipX)
		{
			Batch.Draw(image.Texture, new Vector2(screenX, screenY), src, color.ToColor(), 0, Vector2.Zero, scale,
				flipX ? SpriteEffects.FlipHorizontally : SpriteEffects.None, depth);
		}

		public void DrawText(string text, PixFont font, float screenX, float screenY, PixColor color, float scale, float depth)
		{
			font.Draw(Batch, text, screenX, screenY, color.ToColor(), scale, depth);
		}

		public void FillRectangle(float screenX, float screenY, float width, float height, PixColor color, float depth)
		{
			if (whitePixel == null)
				whitePixel = PixImageGen.CreateSinglePixelImage(PixColor.White);

			// Passing the size as a Vector2 scale stretches the one-pixel texture to exactly width
			// by height pixels, and the colour tints the white.
			Batch.Draw(whitePixel.Texture, new Vector2(screenX, screenY), null, color.ToColor(), 0, Vector2.Zero,
				new Vector2(width, height), SpriteEffects.None, depth);
		}
	}
}
