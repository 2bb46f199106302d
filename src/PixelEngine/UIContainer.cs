using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// An element with a list of children. Invisible children take no space and get no input.
	/// </summary>
	public abstract class UIContainer : UIElement
	{
		protected List<UIElement> children = new List<UIElement> ();

		public List<UIElement> Children
		{
			get { return children; }
			set { children = value; }
		}

		/// <summary>The topmost visible child whose content rectangle holds the point, or null.</summary>
		public UIElement FindChildContainingPoint(Vector2 point)
		{
			for (int i = children.Count - 1; i >= 0; --i)
			{
				if (children[i].Visible && children[i].Contains (point))
					return children[i];
			}
			return null;
		}

		/// <summary>Forwards to the children that are visible when input handling starts.</summary>
		public override void HandleInput(PixInputManager inputManager)
		{
			foreach (UIElement child in children.FindAll (c => c.Visible))
			{
				if (child.Visible)
					child.HandleInput (inputManager);
			}
		}

		/// <summary>Offers the gesture to the children under it, topmost first, then to this element.</summary>
		public override bool HandleGesture(PixGesture gesture)
		{
			UIElement[] list = children.ToArray ();
			for (int i = list.Length - 1; i >= 0; --i)
			{
				if (list[i].Visible && list[i].Contains (gesture.Position) && list[i].HandleGesture (gesture))
					return true;
			}
			return base.HandleGesture (gesture);
		}

		internal override void CollectTouchButtons(List<TouchButton> buttons)
		{
			foreach (UIElement child in children)
			{
				if (child.Visible)
					child.CollectTouchButtons (buttons);
			}
		}

		internal override void DrawChildren()
		{
			for (int i = 0; i < children.Count; ++i)
				children[i].Draw (drawAlpha, drawDepth);
		}

		#region Stacks

		internal Vector2 MeasureStack(bool vertical)
		{
			float along = 0, across = 0;
			foreach (UIElement child in children)
			{
				if (!child.Visible)
					continue;
				Vector2 size = child.DesiredSize ();
				along += vertical ? size.Y : size.X;
				across = Math.Max (across, vertical ? size.X : size.Y);
			}
			return vertical ? new Vector2 (across, along) : new Vector2 (along, across);
		}

		/// <summary>
		/// Children get their desired length along the stack; the leftover goes to the greedy
		/// children in equal parts, or, when none is greedy, to the last child that stretches along
		/// the stack without a fixed size.
		/// </summary>
		internal void ArrangeStack(bool vertical)
		{
			UILayout l = ContentLayout;
			List<float> lengths = new List<float> ();
			float used = 0;
			int greedy = 0;
			UIElement filler = null;

			foreach (UIElement child in children)
			{
				if (!child.Visible)
					continue;
				Vector2 size = child.DesiredSize ();
				lengths.Add (vertical ? size.Y : size.X);
				used += lengths[lengths.Count - 1];
				if (child.Greedy)
					++greedy;
				if (vertical ? (child.VerticalAlignment == EVerticalAlignment.Stretch && child.Height == 0) : (child.HorizontalAlignment == EHorizontalAlignment.Stretch && child.Width == 0))
					filler = child;
			}

			float extra = Math.Max (0, (vertical ? l.Height : l.Width) - used);
			float pos = vertical ? l.Offset.Y : l.Offset.X;
			int n = 0;

			foreach (UIElement child in children)
			{
				if (!child.Visible)
					continue;
				float length = lengths[n++];
				if (greedy > 0 ? child.Greedy : child == filler)
					length += greedy > 0 ? extra / greedy : extra;

				if (vertical)
					child.Arrange (l.Offset.X, pos, l.Width, length);
				else
					child.Arrange (pos, l.Offset.Y, length, l.Height);
				pos += length;
			}
		}

		#endregion
	}
}
