using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Sce.PlayStation.Core.Input;

namespace PixelEngine
{
	/// <summary>
	/// Owns the UI tree (PixGame.UserInterface): lays it out over the screen, gives input to the
	/// active input element (a focus stack: popups push, closing pops back), turns touches into
	/// gestures and touch-button presses, and draws the tree over the world.
	/// </summary>
	public class UIManager
	{
		UIElement root;
		List<UIElement> inputStack = new List<UIElement> ();

		Dictionary<int, Vector2> touchStart = new Dictionary<int, Vector2> ();
		Dictionary<int, Vector2> touchLast = new Dictionary<int, Vector2> ();
		List<Vector2> heldPoints = new List<Vector2> ();
		List<Vector2> releasedPoints = new List<Vector2> ();
		List<PixGesture> gestures = new List<PixGesture> ();
		List<TouchButton> pressedButtons = new List<TouchButton> ();
		// Touches held when the input moved to another element: they press and click nothing until lifted.
		HashSet<int> consumedTouches = new HashSet<int> ();

		public UIManager()
		{
			TouchPresses = new List<Vector2> ();
		}

		public UIElement RootUIElement
		{
			get { return root; }
			set
			{
				root = value;
				NeedLayoutUpdate = true;
			}
		}

		public UIElement ActiveInputUIElement { get; set; }

		/// <summary>Set after changing the tree; the root is laid out again before the next update or draw.</summary>
		public bool NeedLayoutUpdate { get; set; }

		/// <summary>Where touches went down this frame (UIMenu selects the item under them).</summary>
		internal List<Vector2> TouchPresses { get; private set; }

		/// <summary>Gives input to element until the matching Pop; a button or touch held now does not act on it.</summary>
		public void PushActiveInputElement(UIElement element)
		{
			inputStack.Add (ActiveInputUIElement);
			ActiveInputUIElement = element;
			PixGameBase.InputManager.ConsumeHeld ();
			ConsumeTouches ();
		}

		public void PopActiveInputElement()
		{
			ActiveInputUIElement = inputStack[inputStack.Count - 1];
			inputStack.RemoveAt (inputStack.Count - 1);
			PixGameBase.InputManager.ConsumeHeld ();
			ConsumeTouches ();
		}

		void ConsumeTouches()
		{
			consumedTouches.UnionWith (touchLast.Keys);
			touchStart.Clear ();
			touchLast.Clear ();
		}

		void Layout()
		{
			if (NeedLayoutUpdate && root != null)
			{
				NeedLayoutUpdate = false;
				root.Arrange (0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
			}
		}

		public void Update(float secondsElapsed)
		{
			Layout ();

			PixInputManager inputManager = PixGameBase.InputManager;
			UIElement active = ActiveInputUIElement;
			ReadTouches (inputManager);

			List<TouchButton> buttons = new List<TouchButton> ();
			if (active != null && active.Visible)
				active.CollectTouchButtons (buttons);
			List<TouchButton> clicked = PressTouchButtons (buttons, inputManager);

			if (active != null && active.Visible)
				active.HandleInput (inputManager);

			foreach (PixGesture gesture in gestures)
			{
				active = ActiveInputUIElement;
				if (active != null && active.Visible)
					active.HandleGesture (gesture);
			}

			foreach (TouchButton button in clicked)
			{
				if (button.ReleaseAction != null)
					button.ReleaseAction ();
			}
		}

		/// <summary>Turns this frame's touch points into presses, held and released points, and gestures.</summary>
		void ReadTouches(PixInputManager inputManager)
		{
			TouchPresses.Clear ();
			heldPoints.Clear ();
			releasedPoints.Clear ();
			gestures.Clear ();

			foreach (TouchData touch in inputManager.Touches)
			{
				if (consumedTouches.Contains (touch.ID))
				{
					if (touch.Status == TouchStatus.Up)
						consumedTouches.Remove (touch.ID);
					continue;
				}
				Vector2 point = new Vector2 (touch.X, touch.Y);
				if (!touchLast.ContainsKey (touch.ID))
				{
					if (touch.Status == TouchStatus.Up)
						continue;
					touchStart[touch.ID] = point;
					touchLast[touch.ID] = point;
					TouchPresses.Add (point);
					heldPoints.Add (point);
					continue;
				}

				Vector2 delta = point - touchLast[touch.ID];
				touchLast[touch.ID] = point;

				if (touch.Status == TouchStatus.Up)
				{
					releasedPoints.Add (point);
					if (Vector2.Distance (point, touchStart[touch.ID]) <= PixGame.PixelScale * 5)
						gestures.Add (new PixGesture (EPixGestureType.Tap, point, Vector2.Zero));
					gestures.Add (new PixGesture (EPixGestureType.Release, point, delta));
					touchStart.Remove (touch.ID);
					touchLast.Remove (touch.ID);
				}
				else
				{
					heldPoints.Add (point);
					if (delta != Vector2.Zero)
						gestures.Add (new PixGesture (EPixGestureType.Move, point, delta));
				}
			}
		}

		/// <summary>
		/// A touch button is pressed while a touch is inside it, which holds its named input down;
		/// a release inside a pressed button is a click. Returns the clicked buttons.
		/// </summary>
		List<TouchButton> PressTouchButtons(List<TouchButton> buttons, PixInputManager inputManager)
		{
			HashSet<string> names = new HashSet<string> ();
			List<TouchButton> clicked = new List<TouchButton> ();

			foreach (TouchButton button in pressedButtons)
			{
				if (!buttons.Contains (button))
					button.SetPressed (false);
			}
			pressedButtons.Clear ();

			foreach (TouchButton button in buttons)
			{
				bool inside = heldPoints.Exists (p => button.Contains (p));
				if (button.Pressed && releasedPoints.Exists (p => button.Contains (p)))
					clicked.Add (button);
				button.SetPressed (inside);
				if (inside)
				{
					names.Add (button.InputName);
					pressedButtons.Add (button);
				}
			}

			inputManager.SetTouchInputs (names);
			return clicked;
		}

		public void Draw()
		{
			Layout ();
			if (root != null)
				root.Draw (1, 0);
		}
	}
}
