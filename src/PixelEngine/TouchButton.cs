using System;
using System.Collections.Generic;

namespace PixelEngine
{
	/// <summary>
	/// On-screen button: while a touch is inside it, its named input is held down in the input
	/// manager (UIManager does the hit testing); a release inside it is a click and runs
	/// ReleaseAction.
	/// </summary>
	public class TouchButton : UIElementWrapper
	{
		bool pressed;

		public TouchButton(string inputName)
		{
			InputName = inputName;
		}

		internal string InputName { get; private set; }

		/// <summary>Set by UIMenu on its selected item: drawn like a pressed button.</summary>
		internal bool Highlighted { get; set; }

		public Action ReleaseAction { get; set; }

		public bool Pressed
		{
			get { return pressed; }
		}

		internal void SetPressed(bool value)
		{
			if (pressed == value)
				return;
			pressed = value;
			PressedChanged ();
		}

		protected virtual void PressedChanged()
		{
		}

		internal override void CollectTouchButtons(List<TouchButton> buttons)
		{
			buttons.Add (this);
			base.CollectTouchButtons (buttons);
		}

		/// <summary>The button that activates a menu item: the item itself, or a wrapper's child.</summary>
		internal static TouchButton Of(UIElement item)
		{
			UIElementWrapper wrapper = item as UIElementWrapper;
			return item as TouchButton ?? (wrapper != null ? wrapper.Child as TouchButton : null);
		}
	}
}
