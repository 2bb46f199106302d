using System.IO;
using System.Text;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
	/// <summary>
	/// Fixed-cell bitmap font: a glyph sheet (chars 32..126, 16 cells per row) and its
	/// &lt;PixFontData CellWidth CellHeight Advance LineSpacing /&gt; file.
	/// </summary>
	public class PixFont
	{
		const int FirstChar = 32, LastChar = 126, CellsPerRow = 16;

		readonly Texture2D sheet;
		readonly int cellWidth, cellHeight;
		readonly float advance;

		/// <summary>Loads "&lt;file&gt;.png" and "&lt;file&gt;.xml" (a full path without extension).</summary>
		internal PixFont(string file)
		{
			XElement data = XElement.Load(file + ".xml");
			cellWidth = (int)data.Attribute("CellWidth");
			cellHeight = (int)data.Attribute("CellHeight");
			advance = (float)data.Attribute("Advance");
			LineSpacing = (float)data.Attribute("LineSpacing");

			using (FileStream stream = File.OpenRead(file + ".png"))
			{
				sheet = Texture2D.FromStream(PixGame.Instance.GraphicsDevice, stream);
			}
		}

		/// <summary>Added to the per-character advance.</summary>
		public float Spacing { get; set; }

		/// <summary>Height of a line of text.</summary>
		public float LineSpacing { get; set; }

		public void MeasureString(StringBuilder text, ref float width, ref float height)
		{
			Vector2 size = MeasureString(text.ToString());
			width = size.X;
			height = size.Y;
		}

		/// <summary>Width of the widest line (sum of Advance + Spacing); height: LineSpacing per line, the last one CellHeight.</summary>
		public Vector2 MeasureString(string text)
		{
			if (text.Length == 0)
				return Vector2.Zero;

			int lines = 1;
			float lineWidth = 0, width = 0;
			foreach (char c in text)
			{
				if (c == '\n')
				{
					++lines;
					lineWidth = 0;
				}
				else if (c != '\r')
				{
					lineWidth += advance + Spacing;
					if (lineWidth > width)
						width = lineWidth;
				}
			}
			return new Vector2(width, (lines - 1) * LineSpacing + cellHeight);
		}

		internal void Draw(SpriteBatch batch, string text, float x, float y, Color color, float scale, float depth)
		{
			float lineX = x;
			foreach (char c in text)
			{
				if (c == '\n')
				{
					lineX = x;
					y += LineSpacing * scale;
					continue;
				}
				if (c == '\r')
					continue;

				if (c > FirstChar && c <= LastChar)
				{
					int cell = c - FirstChar;
					Rectangle src = new Rectangle(cell % CellsPerRow * cellWidth, cell / CellsPerRow * cellHeight, cellWidth, cellHeight);
					batch.Draw(sheet, new Vector2(lineX, y), src, color, 0, Vector2.Zero, scale, SpriteEffects.None, depth);
				}
				lineX += (advance + Spacing) * scale;
			}
		}
	}
}
