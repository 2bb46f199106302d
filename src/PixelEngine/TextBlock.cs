using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// A text label; lines are split at '\n'. The text lives in PixText, so it can also be edited
	/// there without allocations.
	/// </summary>
	public class TextBlock : UIElement
	{
		PixFont font;

		public TextBlock()
		{
			PixText = new PixText ();
			TextColor = PixColor.White;
		}

		public TextBlock(string text) : this()
		{
			Text = text;
		}

		public PixText PixText { get; private set; }

		public string Text
		{
			get { return PixText.Text; }
			set { PixText.Text = value; }
		}

		public PixColor TextColor { get; set; }

		public PixFont Font
		{
			get { return font ?? PixGame.Instance.DefaultFont; }
			set { font = value; }
		}

		internal override Vector2 MeasureContent()
		{
			string text = Text;
			return string.IsNullOrEmpty (text) ? Vector2.Zero : Font.MeasureString (text);
		}

		protected override void DrawContents()
		{
			string text = Text;
			if (!string.IsNullOrEmpty (text))
				PixGame.Instance.Scene.DrawText (text, Font, ContentLayout.Offset.X, ContentLayout.Offset.Y, Fade (TextColor), 1, drawDepth);
		}
	}
}
