/*
 * Measures and draws an image element: its size is the whole image, or SourceRectangle when one is
 * set, times Scale, and it is drawn at the content offset.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Shows an image, or the SourceRectangle of it when one is set, at Scale.
	/// </summary>
	public class ImageElement : UIElement
	{
		public ImageElement()
		{
			// Without this, Scale's default of 0 would measure and draw the image at zero size.
			Scale = 1;
		}

		public ImageElement(string imageName) : this()
		{
			Image = PixGame.Instance.GetImage (imageName);
		}

		public PixImage Image { get; set; }
		public Rectangle SourceRectangle { get; set; }
		public float Scale { get; set; }

		internal override Vector2 MeasureContent()
		{
			if (Image == null)
				return Vector2.Zero;
			// An empty SourceRectangle means the whole image, so a 16x8 image at Scale 2 measures
			// 32x16.
			if (SourceRectangle.IsEmpty)
				return new Vector2 (Image.Width * Scale, Image.Height * Scale);
			return new Vector2 (SourceRectangle.Width * Scale, SourceRectangle.Height * Scale);
		}

		protected override void DrawContents()
		{
			if (Image != null)
				PixGame.Instance.Scene.Draw (Image, ContentLayout.Offset.X, ContentLayout.Offset.Y, SourceRectangle.IsEmpty ? (Rectangle?)null : SourceRectangle, Fade (PixColor.White), Scale, drawDepth, false);
		}
	}
}
