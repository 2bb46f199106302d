using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// An image (or the SrcRectangle part of it) at X, Y in world space, or in screen space when
	/// DrawAbsolute. Width and Height are the source size times Scale.
	/// </summary>
	public class PixDrawable : PixObject
	{
		protected float width;
		protected float height;
		protected Rectangle srcRectangle;

		PixImage image;
		float scale = 1;

		public PixImage Image
		{
			get { return image; }
			set
			{
				image = value;
				SrcRectangle = value == null ? Rectangle.Empty : new Rectangle(0, 0, value.Width, value.Height);
			}
		}

		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get { return width; } }
		public float Height { get { return height; } }

		/// <summary>0 is in front, 1 at the back.</summary>
		public float Depth { get; set; } = 0.5f;

		public float Scale
		{
			get { return scale; }
			set { scale = value; UpdateSize(); }
		}

		public PixColor Color { get; set; } = PixColor.White;

		public bool DrawAbsolute { get; set; }

		public Rectangle SrcRectangle
		{
			get { return srcRectangle; }
			set { srcRectangle = value; UpdateSize(); }
		}

		/// <summary>Recomputes width and height after the source or the scale changed.</summary>
		internal virtual void UpdateSize()
		{
			width = srcRectangle.Width * scale;
			height = srcRectangle.Height * scale;
		}

		/// <summary>Screen position of the drawable: the camera is subtracted unless DrawAbsolute.</summary>
		internal void GetScreenPosition(out float x, out float y)
		{
			x = X;
			y = Y;
			if (!DrawAbsolute)
			{
				x -= PixGame.Instance.CameraX;
				y -= PixGame.Instance.CameraY;
			}
			x = MathF.Floor(x);
			y = MathF.Floor(y);
		}

		public override void Draw()
		{
			float x, y;
			GetScreenPosition(out x, out y);
			Scene.Draw(image, x, y, srcRectangle, Color, scale, Depth, false);
		}
	}
}
