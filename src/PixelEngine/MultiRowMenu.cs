using System.Collections.Generic;

namespace PixelEngine
{
	/// <summary>
	/// A menu laid out in rows (HorizontalStacks). selectedIndex counts items row by row;
	/// MenuUp/MenuDown move between rows (to the nearest column), MenuLeft/MenuRight within a row.
	/// </summary>
	public class MultiRowMenu : UIMenu
	{
		List<UIElement> items = new List<UIElement> ();
		List<int> rowOfItem = new List<int> ();
		HorizontalStack row;

		internal override List<UIElement> Items
		{
			get { return items; }
		}

		public void StartRow()
		{
			row = new HorizontalStack () { HorizontalAlignment = EHorizontalAlignment.Center };
			Children.Add (row);
		}

		public void AddMenuItem(UIElement item)
		{
			row.Children.Add (item);
			items.Add (item);
			rowOfItem.Add (Children.Count - 1);
		}

		internal override void Navigate(PixInputManager inputManager)
		{
			if (inputManager.WasClicked ("MenuLeft"))
				Select (Step (-1));
			else if (inputManager.WasClicked ("MenuRight"))
				Select (Step (1));
			else if (inputManager.WasClicked ("MenuUp"))
				Select (RowStep (-1));
			else if (inputManager.WasClicked ("MenuDown"))
				Select (RowStep (1));
		}

		/// <summary>The item of the next row (wrapping) in the same column, or that row's last item.</summary>
		int RowStep(int step)
		{
			int column = selectedIndex - rowOfItem.IndexOf (rowOfItem[selectedIndex]);
			int targetRow = ((rowOfItem[selectedIndex] + step) % Children.Count + Children.Count) % Children.Count;
			int first = rowOfItem.IndexOf (targetRow);
			int last = rowOfItem.LastIndexOf (targetRow);
			return first < 0 ? selectedIndex : System.Math.Min (first + column, last);
		}
	}
}
