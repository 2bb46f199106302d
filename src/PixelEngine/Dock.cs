using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Overlays its children, each placed by its own alignment in the whole content rectangle.
	/// </summary>
	public class Dock : UIContainer
	{
		internal override Vector2 MeasureContent()
		{
			Vector2 size = Vector2.Zero;
			foreach (UIElement child in children)
			{
				if (child.Visible)
					size = Vector2.Max (size, child.DesiredSize ());
			}
			return size;
		}

		internal override void ArrangeChildren()
		{
			// Hidden children are laid out too, so they are placed when they are shown.
			UILayout l = ContentLayout;
			foreach (UIElement child in children)
				child.Arrange (l.Offset.X, l.Offset.Y, l.Width, l.Height);
		}
	}
}
