using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// A picture fixed on the screen behind the world: its top sits at screen row YOffset, it repeats
	/// horizontally, scrolled by CameraX * Parallax, and only the part inside the screen rectangle (the
	/// whole screen until SetScreenRectangle) is drawn. An image too short to reach the rectangle's
	/// bottom is scaled up until it does (a 1-pixel image fills the rectangle).
	/// </summary>
	public class PixBackdrop : PixDrawable
	{
		Rectangle screenRectangle;

		public PixBackdrop(PixImage image)
		{
			Image = image;
			Depth = 1;
			screenRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
		}

		public float Parallax { get; set; } = 1;

		public float YOffset { get; set; }

		public void SetScreenRectangle(Rectangle rect)
		{
			screenRectangle = rect;
		}

		public override void Draw()
		{
			PixImage image = Image;
			Rectangle rect = screenRectangle;
			float scale = Math.Max(Scale, (rect.Bottom - YOffset) / image.Height);
			int top = Math.Max(0, (int)((rect.Y - YOffset) / scale));
			int bottom = Math.Min(image.Height, (int)Math.Ceiling((rect.Bottom - YOffset) / scale));
			if (bottom <= top)
				return;

			Rectangle src = new Rectangle(0, top, image.Width, bottom - top);
			float tileWidth = image.Width * scale;
			float x = rect.X - (PixGame.Instance.CameraX * Parallax) % tileWidth;
			if (x > rect.X)
				x -= tileWidth;
			for (; x < rect.Right; x += tileWidth)
				Scene.Draw(image, MathF.Floor(x), YOffset + top * scale, src, Color, scale, Depth, false);
		}
	}
}
