/*
 * Forwards measuring, arranging, input, gestures, touch buttons and drawing to one optional child;
 * a null child measures zero and is skipped. A hidden child measures zero and gets no input, but
 * is still arranged and drawn.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Holds one child, laid out in this element's content rectangle.
	/// </summary>
	public class UIElementWrapper : UIElement
	{
		public UIElement Child { get; set; }

		internal override Vector2 MeasureContent()
		{
			return Child != null && Child.Visible ? Child.DesiredSize () : Vector2.Zero;
		}

		internal override void ArrangeChildren()
		{
			if (Child != null)
			{
				UILayout l = ContentLayout;
				// The child fills the whole content rectangle, whatever size it asked for.
				Child.Arrange (l.Offset.X, l.Offset.Y, l.Width, l.Height);
			}
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			if (Child != null && Child.Visible)
				Child.HandleInput (inputManager);
		}

		public override bool HandleGesture(PixGesture gesture)
		{
			// Only gestures inside the child reach it; unhandled ones fall back to the base
			// handling.
			if (Child != null && Child.Visible && Child.Contains (gesture.Position) && Child.HandleGesture (gesture))
				return true;
			return base.HandleGesture (gesture);
		}

		internal override void CollectTouchButtons(List<TouchButton> buttons)
		{
			if (Child != null && Child.Visible)
				Child.CollectTouchButtons (buttons);
		}

		internal override void DrawChildren()
		{
			if (Child != null)
				Child.Draw (drawAlpha, drawDepth);
		}
	}
}
