using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// A frame drawn from an image cut into 3 x 3 slices: corners keep their size, edges and the
	/// centre stretch. The child sits inside the corners.
	/// </summary>
	public class NinePatch : UIElementWrapper
	{
		PixImage image;
		int cornerWidth, cornerHeight;
		bool fillCenter;

		/// <summary>Corners a third of the image; the centre slice is not drawn (a frame over other content).</summary>
		public NinePatch(PixImage image) : this(image, image.Width / 3, image.Height / 3, false)
		{
		}

		/// <summary>fillCenter: also draw the stretched centre slice behind the child.</summary>
		public NinePatch(PixImage image, int cornerWidth, int cornerHeight, bool fillCenter)
		{
			this.image = image;
			this.cornerWidth = cornerWidth;
			this.cornerHeight = cornerHeight;
			this.fillCenter = fillCenter;
		}

		internal override Vector2 MeasureContent()
		{
			return base.MeasureContent () + new Vector2 (2 * cornerWidth, 2 * cornerHeight);
		}

		internal override void ArrangeChildren()
		{
			if (Child != null)
			{
				UILayout l = ContentLayout;
				Child.Arrange (l.Offset.X + cornerWidth, l.Offset.Y + cornerHeight, Math.Max (0, l.Width - 2 * cornerWidth), Math.Max (0, l.Height - 2 * cornerHeight));
			}
		}

		internal override void DrawBackground()
		{
			base.DrawBackground ();
			DrawPatch (image, ContentLayout, cornerWidth, cornerHeight, fillCenter, Fade (PixColor.White));
		}

		/// <summary>Draws image as a nine-patch over rect (screen pixels).</summary>
		internal static void DrawPatch(PixImage image, UILayout rect, int cornerWidth, int cornerHeight, bool fillCenter, PixColor color)
		{
			int x = (int)Math.Round (rect.Offset.X), y = (int)Math.Round (rect.Offset.Y);
			int w = (int)Math.Round (rect.Width), h = (int)Math.Round (rect.Height);
			int cw = Math.Min (cornerWidth, w / 2), ch = Math.Min (cornerHeight, h / 2);

			int[] sx = { 0, cornerWidth, image.Width - cornerWidth, image.Width };
			int[] sy = { 0, cornerHeight, image.Height - cornerHeight, image.Height };
			int[] dx = { x, x + cw, x + w - cw, x + w };
			int[] dy = { y, y + ch, y + h - ch, y + h };
			Color tint = color.ToColor ();

			for (int j = 0; j < 3; ++j)
			{
				for (int i = 0; i < 3; ++i)
				{
					if (i == 1 && j == 1 && !fillCenter)
						continue;
					Rectangle dest = new Rectangle (dx[i], dy[j], dx[i + 1] - dx[i], dy[j + 1] - dy[j]);
					Rectangle src = new Rectangle (sx[i], sy[j], sx[i + 1] - sx[i], sy[j + 1] - sy[j]);
					if (dest.Width > 0 && dest.Height > 0 && src.Width > 0 && src.Height > 0)
						PixGame.Instance.SpriteBatch.Draw (image.Texture, dest, src, tint);
				}
			}
		}
	}
}
