using System.Text;

namespace PixelEngine
{
	/// <summary>
	/// Text in the world (or on screen with DrawAbsolute), edited without allocating through Append and
	/// Clear. Width and Height are measured with the font times Scale; it collides by its bounding box.
	/// </summary>
	public class PixText : PixCollidableObject
	{
		readonly StringBuilder text = new StringBuilder();
		string textString;
		PixFont font;

		/// <summary>Defaults to PixGame.Instance.DefaultFont.</summary>
		public PixFont Font
		{
			get { return font ?? PixGame.Instance.DefaultFont; }
			set { font = value; UpdateSize(); }
		}

		public string Text
		{
			get
			{
				if (textString == null)
					textString = text.ToString();
				return textString;
			}
			set
			{
				text.Clear();
				text.Append(value);
				TextChanged();
			}
		}

		public int Length { get { return text.Length; } }

		public void Clear()
		{
			text.Clear();
			TextChanged();
		}

		public void Append(string value)
		{
			text.Append(value);
			TextChanged();
		}

		public void Append(int number)
		{
			text.Append(number);
			TextChanged();
		}

		public void Append(char c)
		{
			text.Append(c);
			TextChanged();
		}

		void TextChanged()
		{
			textString = null;
			UpdateSize();
		}

		internal override void UpdateSize()
		{
			float w = 0, h = 0;
			if (text.Length > 0)
				Font.MeasureString(text, ref w, ref h);
			width = w * Scale;
			height = h * Scale;
		}

		public override void Draw()
		{
			if (text.Length == 0)
				return;
			float x, y;
			GetScreenPosition(out x, out y);
			Scene.DrawText(Text, Font, x, y, Color, Scale, Depth);
		}
	}
}
