using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// A vertical menu. MenuUp/MenuDown move the selection over the visible children (wrapping);
	/// a touch going down on an item selects it. Only the selected item gets HandleInput.
	/// MenuSelect activates the selected item: runs the ReleaseAction of the item's TouchButton (the
	/// item itself, or the Child of a wrapper item); a touch released on that button runs it too.
	/// The selected item is drawn highlighted.
	/// </summary>
	public class UIMenu : VerticalStack
	{
		protected int selectedIndex;

		static readonly PixColor highlightColor = new PixColor (255, 255, 255, 48);

		public virtual void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
		{
		}

		/// <summary>The menu's items, in selection order.</summary>
		internal virtual List<UIElement> Items
		{
			get { return children; }
		}

		UIElement SelectedItem
		{
			get
			{
				List<UIElement> items = Items;
				return selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null;
			}
		}

		internal void Select(int index)
		{
			if (index == selectedIndex)
				return;
			int old = selectedIndex;
			selectedIndex = index;
			SelectionChanged (old, index, true);
		}

		/// <summary>Next visible item from the selection in steps of step (wrapping), or the selection itself.</summary>
		internal int Step(int step)
		{
			List<UIElement> items = Items;
			for (int n = 1; n < items.Count; ++n)
			{
				int i = ((selectedIndex + step * n) % items.Count + items.Count) % items.Count;
				if (items[i].Visible)
					return i;
			}
			return selectedIndex;
		}

		internal virtual void Navigate(PixInputManager inputManager)
		{
			if (inputManager.WasClicked ("MenuUp"))
				Select (Step (-1));
			else if (inputManager.WasClicked ("MenuDown"))
				Select (Step (1));
		}

		UIElement ItemAt(Vector2 point)
		{
			foreach (UIElement item in Items)
			{
				if (item.Visible && item.Contains (point))
					return item;
			}
			return null;
		}

		public override void HandleInput(PixInputManager inputManager)
		{
			List<UIElement> items = Items;
			if (selectedIndex >= items.Count)
				selectedIndex = items.Count - 1;

			foreach (Vector2 point in PixGame.Instance.UserInterface.TouchPresses)
			{
				UIElement touched = ItemAt (point);
				if (touched != null)
					Select (items.IndexOf (touched));
			}

			Navigate (inputManager);

			UIElement selected = SelectedItem;
			if (selected == null || !selected.Visible)
				return;

			selected.HandleInput (inputManager);

			if (inputManager.WasClicked ("MenuSelect"))
			{
				TouchButton button = TouchButton.Of (selected);
				if (button != null && button.ReleaseAction != null)
					button.ReleaseAction ();
			}
		}

		internal override void DrawChildren()
		{
			UIElement selected = SelectedItem;
			foreach (UIElement item in Items)
			{
				TouchButton button = TouchButton.Of (item);
				if (button != null)
					button.Highlighted = item == selected;
				else if (item == selected && item.Visible)
					PixGame.Instance.Scene.FillRectangle (item.ContentLayout.Offset.X, item.ContentLayout.Offset.Y, item.ContentLayout.Width, item.ContentLayout.Height, Fade (highlightColor), drawDepth);
			}
			base.DrawChildren ();
		}
	}
}
