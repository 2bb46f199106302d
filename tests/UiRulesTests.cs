/*
 * Checks UI rules in the shared game: stacked popups take input from the top down, a held key
 * counts once for WasPressed but repeats for WasClicked, and stacks and docks place their children
 * by alignment, padding, visibility and greed.
 */
using System.Collections.Generic;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	[Collection ("Game")]
	public class UiRulesTests
	{
		readonly GameDriver driver = GameDriver.Instance;
		KungFuGame G { get { return driver.Game; } }

		[Fact]
		public void NestedPopupsTakeInputTopFirstAndHeldButtonsDoNotRepeatIntoTheOneBelow ()
		{
			driver.ToMainMenu ();
			// Remembers which element had input before the popups, to check that focus returns to
			// it.
			UIElement menuFocus = driver.Get (() => G.UserInterface.ActiveInputUIElement);
			List<string> closed = new List<string> ();
			driver.Run (() => {
				G.ShowPopup ("A", "a", "Continue", () => closed.Add ("A"));
				// B is shown last, so it sits on top of A.
				G.ShowPopup ("B", new DialogInput { Text = "b", ButtonName = "Continue", Action = () => closed.Add ("B") });
			});
			// Held past the repeat delay: closes B only; A, under it before, gets no repeat.
			driver.KeyDown (GameDriver.Cross);
			driver.Frames (40);
			driver.KeyUp (GameDriver.Cross);
			driver.Frames (2);
			Assert.Equal (new[] { "B" }, closed);
			// After B closes, A, which is still a popup, becomes the input target.
			Assert.IsType<Popup> (driver.Get (() => G.UserInterface.ActiveInputUIElement));
			driver.Press (GameDriver.Cross);
			Assert.Equal (new[] { "B", "A" }, closed);
			// Once both popups close, the menu's earlier element takes input again.
			Assert.Same (menuFocus, driver.Get (() => G.UserInterface.ActiveInputUIElement));
			// The menu under the popups never took the presses.
			Assert.Equal ("MainMenu", driver.Get (() => G.CurrentGameStateName));
		}

		[Fact]
		public void WasPressedOnceWhileWasClickedRepeatsEveryRepeatDelay ()
		{
			driver.ToMainMenu ();
			PixInputManager input = PixGameBase.InputManager;
			foreach (float delay in new[] { 0.25f, 0f }) {
				// 0.25 tests repeating; 0 tests that no repeat happens.
				driver.Run (() => input.RepeatDelay = delay);
				int pressed = 0, clicked = 0;
				driver.KeyDown (GameDriver.Down);
				// Over 61 held frames, WasPressed may fire once only, while WasClicked fires on
				// the first frame and then once per repeat delay, which the range 4 to 5 allows
				// for.
				for (int i = 0; i < 61; ++i) {
					driver.Frames (1);
					pressed += driver.Get (() => input.WasPressed ("MenuDown")) ? 1 : 0;
					clicked += driver.Get (() => input.WasClicked ("MenuDown")) ? 1 : 0;
					Assert.True (driver.Get (() => input.IsDown ("MenuDown")));
				}
				driver.KeyUp (GameDriver.Down);
				driver.Frames (2);
				Assert.Equal (1, pressed);
				if (delay > 0)
					Assert.InRange (clicked, 4, 5);
				else
					Assert.Equal (1, clicked);
				Assert.False (driver.Get (() => input.IsDown ("MenuDown")));
			}
			// Puts back 0.25, the first delay tried, for later tests.
			driver.Run (() => input.RepeatDelay = 0.25f);
		}

		[Fact]
		public void StacksAndDockPlaceChildrenByAlignmentPaddingAndGreed ()
		{
			UIElement a = new UIElement { Width = 100, Height = 20, HorizontalAlignment = EHorizontalAlignment.Left, HorizontalPadding = 5, VerticalPadding = 2 };
			UIElement hidden = new UIElement { Height = 50, Visible = false };
			UIElement b = new UIElement { Width = 50, Height = 10, HorizontalAlignment = EHorizontalAlignment.Right };
			UIElement greedy = new UIElement { Greedy = true };
			UIElement e = new UIElement { Width = 30, Height = 10, VerticalAlignment = EVerticalAlignment.Bottom };
			UIElement f = new UIElement { Width = 40, Height = 20 };
			Dock root = new Dock {
				Children = new List<UIElement> {
					new VerticalStack {
						Width = 200, Height = 100, HorizontalPadding = 10, VerticalPadding = 10,
						HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Top,
						Children = new List<UIElement> { a, hidden, b, greedy },
					},
					new HorizontalStack {
						HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center,
						Children = new List<UIElement> { e, f },
					},
				},
			};
			// Draw lays out the tree, which sets each ContentLayout; it runs on the game's side.
			UIManager ui = new UIManager { RootUIElement = root };
			driver.Run (() => ui.Draw ());

			float[] Box (UIElement x) { return new[] { x.ContentLayout.Offset.X, x.ContentLayout.Offset.Y, x.ContentLayout.Width, x.ContentLayout.Height }; }
			// The stack's padding of 10 plus a's own padding of 5 and 2 gives x 10+5 = 15 and y
			// 10+2 = 12.
			Assert.Equal (new[] { 15f, 12, 100, 20 }, Box (a));
			// Right-aligned inside the 200-wide stack: x = 10+200-50 = 160. Hidden takes no space,
			// so y = 12+20+2 = 34.
			Assert.Equal (new[] { 160f, 34, 50, 10 }, Box (b));
			// Greedy takes the rest of the stack: y = 34+10 = 44 and height = (10+100)-44 = 66.
			Assert.Equal (new[] { 10f, 44, 200, 66 }, Box (greedy));
			// The centred horizontal stack is 30+40 = 70 wide and as tall as f (20), so it spans
			// 262 to 282. e is bottom-aligned in it, so its y is 282-10 = 272.
			Assert.Equal (new[] { 445f, 272, 30, 10 }, Box (e));
			Assert.Equal (new[] { 475f, 262, 40, 20 }, Box (f));
		}
	}
}
