using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public enum EHorizontalAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
		Stretch = 3,
		LEFT = Left,
		CENTER = Center,
	}

	public enum EVerticalAlignment
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
		Stretch = 3,
		Middle = Center,
		CENTER = Center,
	}

	/// <summary>
	/// The content rectangle of an element in screen pixels, after layout.
	/// </summary>
	public struct UILayout
	{
		public Vector2 Offset;
		public float Width;
		public float Height;
	}

	/// <summary>
	/// A node of the UI tree. Layout: the parent gives a slot; padding is kept free on both sides;
	/// the content is Width x Height, or sized to content when 0, or fills the slot when Stretch.
	/// Drawing order: background, children, then DrawContents (so overrides draw over children).
	/// </summary>
	public class UIElement
	{
		protected float verticalPadding;
		float horizontalPadding;
		bool visible = true;

		bool hasSlot;
		float slotX, slotY, slotWidth, slotHeight;

		internal float drawAlpha = 1, drawDepth;

		public UIElement()
		{
			HorizontalAlignment = EHorizontalAlignment.Stretch;
			VerticalAlignment = EVerticalAlignment.Stretch;
			Alpha = 1;
			BackgroundColor = PixColor.Transparent;
		}

		public float Width { get; set; }
		public float Height { get; set; }
		public EHorizontalAlignment HorizontalAlignment { get; set; }
		public EVerticalAlignment VerticalAlignment { get; set; }

		public float HorizontalPadding
		{
			get { return horizontalPadding; }
			set { horizontalPadding = value; }
		}

		public float VerticalPadding
		{
			get { return verticalPadding; }
			set { verticalPadding = value; }
		}

		public bool Greedy { get; set; }
		public float Alpha { get; set; }
		public float ZOffset { get; set; }
		public PixColor BackgroundColor { get; set; }
		public Action<UIElement> ClickAction { get; set; }
		public UILayout ContentLayout { get; private set; }

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value)
					return;
				visible = value;
				VisibilityChanged();
			}
		}

		public virtual void VisibilityChanged()
		{
		}

		#region Layout

		/// <summary>Size of the content without padding, as the content asks for it.</summary>
		internal virtual Vector2 MeasureContent()
		{
			return Vector2.Zero;
		}

		/// <summary>Size this element asks of its parent, padding included.</summary>
		internal Vector2 DesiredSize()
		{
			Vector2 size = (Width > 0 && Height > 0) ? Vector2.Zero : MeasureContent();
			return new Vector2((Width > 0 ? Width : size.X) + 2 * horizontalPadding, (Height > 0 ? Height : size.Y) + 2 * verticalPadding);
		}

		internal void Arrange(float x, float y, float width, float height)
		{
			hasSlot = true;
			slotX = x; slotY = y; slotWidth = width; slotHeight = height;

			Vector2 size = (Width > 0 && Height > 0) ? Vector2.Zero : MeasureContent();
			float cw = Width > 0 ? Width : HorizontalAlignment == EHorizontalAlignment.Stretch ? width - 2 * horizontalPadding : size.X;
			float ch = Height > 0 ? Height : VerticalAlignment == EVerticalAlignment.Stretch ? height - 2 * verticalPadding : size.Y;
			cw = Math.Max (0, cw);
			ch = Math.Max (0, ch);

			float cx = HorizontalAlignment == EHorizontalAlignment.Left ? x + horizontalPadding
				: HorizontalAlignment == EHorizontalAlignment.Right ? x + width - horizontalPadding - cw
				: x + (width - cw) / 2;
			float cy = VerticalAlignment == EVerticalAlignment.Top ? y + verticalPadding
				: VerticalAlignment == EVerticalAlignment.Bottom ? y + height - verticalPadding - ch
				: y + (height - ch) / 2;

			ContentLayout = new UILayout { Offset = new Vector2 (cx, cy), Width = cw, Height = ch };
			ArrangeChildren ();
		}

		internal virtual void ArrangeChildren()
		{
		}

		/// <summary>Lays this element out again in the slot its parent last gave it.</summary>
		public void UpdateContentLayout()
		{
			if (hasSlot)
				Arrange (slotX, slotY, slotWidth, slotHeight);
		}

		internal bool Contains(Vector2 point)
		{
			UILayout l = ContentLayout;
			return point.X >= l.Offset.X && point.Y >= l.Offset.Y && point.X < l.Offset.X + l.Width && point.Y < l.Offset.Y + l.Height;
		}

		#endregion

		#region Input

		public virtual void HandleInput(PixInputManager inputManager)
		{
		}

		/// <summary>A tap runs ClickAction when there is one; returns true when the gesture is used.</summary>
		public virtual bool HandleGesture(PixGesture gesture)
		{
			if (gesture.GestureType == EPixGestureType.Tap && ClickAction != null)
			{
				ClickAction (this);
				return true;
			}
			return false;
		}

		internal virtual void CollectTouchButtons(System.Collections.Generic.List<TouchButton> buttons)
		{
		}

		#endregion

		#region Drawing

		internal void Draw(float parentAlpha, float parentDepth)
		{
			if (!visible)
				return;

			drawAlpha = parentAlpha * Alpha;
			drawDepth = parentDepth + ZOffset;

			DrawBackground ();
			DrawChildren ();
			DrawContents ();
		}

		/// <summary>The colour with this element's (inherited) alpha applied.</summary>
		internal PixColor Fade(PixColor color)
		{
			return new PixColor (color.R, color.G, color.B, (int)(color.A * drawAlpha));
		}

		internal virtual void DrawBackground()
		{
			if (BackgroundColor.A > 0)
			{
				UILayout l = ContentLayout;
				PixGame.Instance.Scene.FillRectangle (l.Offset.X, l.Offset.Y, l.Width, l.Height, Fade (BackgroundColor), drawDepth);
			}
		}

		internal virtual void DrawChildren()
		{
		}

		protected virtual void DrawContents()
		{
		}

		#endregion
	}
}
