using System;

namespace PixelEngine
{
	/// <summary>
	/// An item of a (multi-row) menu: the action runs when it is chosen with MenuSelect or
	/// released under a touch.
	/// </summary>
	public class MenuButton : TextTouchButton
	{
		public MenuButton(string inputName, string text, Action action) : base(inputName, text)
		{
			ReleaseAction = action;
			// Items of a multi-row menu keep a gap between them.
			HorizontalPadding = PixGame.PixelScale * 2;
			VerticalPadding = PixGame.PixelScale;
		}
	}
}
