/*
 * Drives the front-end menus through the shared GameDriver, choosing items alternately by tap and
 * by keys. Each check looks at the resulting state name, the popup count or the element that holds
 * input. Every test begins with driver.ToMainMenu or ToStartPointMenu, so it does not depend on
 * where the previous test in the Game collection left the game. Tests that save a checkpoint set
 * it back to zero before returning. Private menu state such as selectedIndex is read by reflection
 * inside driver.Get, on the game thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	[Collection ("Game")]
	public class MenuTests
	{
		readonly GameDriver driver = GameDriver.Instance;
		KungFuGame G { get { return driver.Game; } }
		/// <summary>
		/// These properties read on the game thread at each use, so they give a fresh snapshot
		/// after the frames last stepped.
		/// </summary>
		string State { get { return driver.Get (() => G.CurrentGameStateName); } }
		UIElement Active { get { return driver.Get (() => G.UserInterface.ActiveInputUIElement); } }
		int Popups { get { return driver.Get (() => G.NumPopups); } }
		const int Cross = GameDriver.Cross, Circle = GameDriver.Circle;

		/// <summary>
		/// Returns the first visible element of type T under the root, parents first; First throws
		/// when none is visible, which fails the test.
		/// </summary>
		T Find<T> () where T : UIElement { return driver.Get (() => GameDriver.FindAll<T> (G.UserInterface.RootUIElement).First ()); }
		/// <summary>
		/// Reads a private int instance field by name; the call throws if the field is missing or
		/// not an int.
		/// </summary>
		static int Private (object o, string field) { return (int)o.GetType ().GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (o); }
		/// <summary>
		/// Looked up through typeof (UIMenu) because GetField on a subclass type does not return a
		/// base class's private fields, so this also works for MultiRowMenu and other menus.
		/// </summary>
		static int Selected (UIMenu m) { return (int)typeof (UIMenu).GetField ("selectedIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (m); }
		static Microsoft.Xna.Framework.Rectangle Box (UIElement e) { UILayout l = e.ContentLayout; return new Microsoft.Xna.Framework.Rectangle ((int)l.Offset.X, (int)l.Offset.Y, (int)l.Width, (int)l.Height); }
		/// <summary>
		/// Returns the items as Choose indexes them. A MultiRowMenu holds row containers, so their
		/// children are flattened row by row; other menus hold their items directly.
		/// </summary>
		List<UIElement> Items (UIMenu m) { return driver.Get (() => m is MultiRowMenu ? m.Children.SelectMany (r => ((UIContainer)r).Children).ToList () : m.Children.ToList ()); }

		/// <summary>Chooses a menu item: a tap on it, or the selection moved with the keys and Cross.</summary>
		void Choose (UIMenu menu, int index, bool tap)
		{
			// A tap hits the item's centre and returns without checking the selection.
			if (tap) {
				driver.TapOn (Items (menu)[index]);
				return;
			}
			// Takes at most 12 steps, all in one direction (Right across a MultiRowMenu, Down
			// otherwise). The assert fails the test if the selection never lands on the index.
			for (int i = 0; i < 12 && driver.Get (() => Selected (menu)) != index; ++i)
				driver.Press (menu is MultiRowMenu ? GameDriver.Right : GameDriver.Down);
			Assert.Equal (index, driver.Get (() => Selected (menu)));
			driver.Press (Cross);
		}

		/// <summary>Setup: a saved checkpoint for Normal, and the story entered through the start point menu.</summary>
		void ToStartPointMenu (float checkPoint)
		{
			driver.ToMainMenu ();
			// A nonzero checkpoint in slot 0 makes Normal open the start point menu, while zero
			// goes straight to TitleSequence. How To Play is switched off so it does not cover the
			// run.
			driver.Run (() => { G.SaveData.CheckPointPosition[0] = checkPoint; G.SaveData.MidPointEnabled[0] = false; G.SaveData.ShowHowTo = false; });
			Choose (G.MainMenu, 0, true);
			Choose (Find<ModeMenu> (), 0, false);
			Choose (Find<DifficultyMenu> (), 0, false);
		}

		[Fact]
		public void MainMenuReachesEveryScreenAndDialogByKeysAndTaps ()
		{
			// Items 0 to 6 open these states. Item 7 opens an AboutDialog and item 8 a Popup, and
			// Circle closes either one.
			string[] states = { "ModeMenu", "TrophyCase", "Stats", "LeaderboardSelect", "HowToPlay", "OptionsMenu", "Credits" };
			for (int i = 0; i < 9; ++i) {
				driver.ToMainMenu ();
				// Even indices are tapped and odd ones reached by keys, so both input paths are
				// used across the menu.
				Choose (G.MainMenu, i, i % 2 == 0);
				if (i < states.Length) {
					Assert.Equal (states[i], State);
					continue;
				}
				Assert.IsType (i == 7 ? typeof (AboutDialog) : typeof (Popup), Active);
				driver.Press (Circle);
				Assert.Equal (0, Popups);
			}
			// The game is expected in trial mode, with its last main-menu entry a Buy Full Game
			// button.
			Assert.True (driver.Get (() => G.IsTrialMode && ((TextTouchButton)((UIElementWrapper)G.MainMenu.Children.Last ()).Child).Text == "Buy Full Game"));
		}

		[Fact]
		public void ModeMenuRefusesInfiniteFortressInTrialAndLeadsToDifficultyAndBack ()
		{
			driver.ToMainMenu ();
			Choose (G.MainMenu, 0, false);
			ModeMenu mode = Find<ModeMenu> ();
			// In trial mode, item 1 raises a popup instead of changing state, and Continue closes
			// it.
			Choose (mode, 1, false);
			Assert.Equal (1, Popups);
			driver.TapButton ("Continue");
			Assert.Equal (0, Popups);
			Choose (mode, 0, true);
			Assert.Equal ("DifficultyMenu", State);
			driver.Press (Circle);
			Assert.Equal ("ModeMenu", State);
			Choose (mode, 2, true);
			Assert.Equal ("MainMenu", State);
		}

		[Fact]
		public void DifficultyMenuLocksHardAndBrutalAndOffersTheStartPointWithACheckpoint ()
		{
			ToStartPointMenu (1);
			Assert.Equal ("StartPointSelectMenu", State);
			driver.Press (Circle);
			DifficultyMenu menu = Find<DifficultyMenu> ();
			// Items 1 and 2 each raise a popup; item 1 is reached by keys and item 2 by tap.
			// Circle closes the popup and the state stays.
			foreach (int i in new[] { 1, 2 }) {
				Choose (menu, i, i == 2);
				Assert.Equal (1, Popups);
				driver.Press (Circle);
				Assert.Equal ("DifficultyMenu", State);
			}
			// The last item leads back to ModeMenu.
			Choose (menu, 3, true);
			Assert.Equal ("ModeMenu", State);
			// With the checkpoint back at 0, Normal goes straight to TitleSequence; ToMainMenu
			// then ends that run.
			ToStartPointMenu (0);
			Assert.Equal ("TitleSequence", State);
			driver.ToMainMenu ();
		}

		[Fact]
		public void ATapThatClosesAPopupOverAMenuItemDoesNotClickTheItem ()
		{
			driver.ToMainMenu ();
			Choose (G.MainMenu, 0, false);
			Choose (Find<ModeMenu> (), 0, false);
			DifficultyMenu menu = Find<DifficultyMenu> ();
			Choose (menu, 1, false);
			Assert.Equal (1, Popups);
			// A point of the popup's Continue button that lies over the Brutal item.
			UIElement button = driver.Find ("Continue"), brutal = Items (menu)[2];
			Microsoft.Xna.Framework.Rectangle over = driver.Get (() => Microsoft.Xna.Framework.Rectangle.Intersect (Box (button), Box (brutal)));
			// An empty intersection would mean the tap below no longer lands on both elements.
			Assert.False (over.IsEmpty);
			// Held for a few frames, as a finger is.
			driver.Drag (over.Center.X, over.Center.Y, 0);
			// Brutal raises a popup of its own, so zero popups and an unchanged state show that
			// the closing touch did not reach the item.
			Assert.Equal (0, Popups);
			Assert.Equal ("DifficultyMenu", State);
		}

		[Fact]
		public void StartPointMenuCancelsStartsNewOrContinuesAtTheCheckpoint ()
		{
			ToStartPointMenu (1);
			StartPointSelectMenu menu = Find<StartPointSelectMenu> ();
			// Item 2 cancels back to DifficultyMenu. The menu found above is used again after the
			// screen is re-entered.
			Choose (menu, 2, false);
			Assert.Equal ("DifficultyMenu", State);
			Choose (Find<DifficultyMenu> (), 0, false);
			Choose (menu, 1, true);
			Assert.Equal ("TitleSequence", State);
			ToStartPointMenu (1);
			Choose (menu, 0, false);
			// Item 0 continues at the saved checkpoint.
			Assert.True (driver.Get (() => G.CurrentGameStateName == "InGame" && G.StartAtSavedCheckpoint));
			driver.ToMainMenu ();
			// Reset so that later tests entering Normal see no checkpoint.
			driver.Run (() => G.SaveData.CheckPointPosition[0] = 0);
		}

		[Fact]
		public void PauseMenuOpensEachItemAndBackResumes ()
		{
			ToStartPointMenu (1);
			Choose (Find<StartPointSelectMenu> (), 0, true);
			// The Start key pauses the run.
			driver.Press (GameDriver.Start);
			Assert.True (driver.Get (() => G.CurrentGameStateName == "Paused" && G.Paused));
			PauseDisplay pause = Find<PauseDisplay> ();
			string[] states = { "HowToPlay", "TrophyCase", "Stats" };
			for (int i = 0; i < 3; ++i) {
				// Items 0 and 1 are tapped and item 2 is reached by keys; each screen returns to
				// Paused with Circle.
				Choose (pause, i, i != 2);
				Assert.Equal (states[i], State);
				driver.Press (Circle);
				Assert.Equal ("Paused", State);
			}
			// Item 3 asks through a popup. The first Circle closes the popup and the second leaves
			// the pause menu and resumes.
			Choose (pause, 3, false);
			Assert.Equal (1, Popups);
			driver.Press (Circle);
			Assert.Equal ("Paused", State);
			driver.Press (Circle);
			Assert.True (driver.Get (() => G.CurrentGameStateName == "InGame" && !G.Paused && !G.OutlineBox.Visible));
			driver.ToMainMenu ();
			driver.Run (() => G.SaveData.CheckPointPosition[0] = 0);
		}

		[Fact]
		public void DeathPanelAsksBeforeMainMenuAndRetriesByTap ()
		{
			ToStartPointMenu (1);
			Choose (Find<StartPointSelectMenu> (), 0, false);
			// Sixty frames of running come before Die, then up to 300 frames for the death panel
			// to take input.
			driver.Frames (60);
			driver.Run (() => G.Player.Die ());
			driver.Until (() => G.UserInterface.ActiveInputUIElement is ResetUI, 300, "death panel");
			// From the death panel, Triangle asks first with a popup; Circle answers it and input
			// returns to the panel.
			driver.Press (GameDriver.Triangle);
			Assert.Equal (1, Popups);
			driver.Press (Circle);
			Assert.IsType<ResetUI> (Active);
			// Either retry label is accepted, and TapButton taps the last visible match.
			driver.TapButton ("Retry From Checkpoint", "Try Again");
			Assert.True (driver.Get (() => !(G.UserInterface.ActiveInputUIElement is ResetUI) && G.CurrentGameStateName == "InGame"));
			driver.ToMainMenu ();
			driver.Run (() => G.SaveData.CheckPointPosition[0] = 0);
		}

		[Fact]
		public void TrophyCaseBrowsesByKeysAndTapsAndGoesBack ()
		{
			driver.ToMainMenu ();
			Choose (G.MainMenu, 1, true);
			TrophyDisplay trophies = Find<TrophyDisplay> ();
			// Right then Down from the case's initial selection; the expected index depends on the
			// grid's layout.
			driver.Press (GameDriver.Right);
			driver.Press (GameDriver.Down);
			Assert.Equal (9, driver.Get (() => Private (trophies, "selectedIndex")));
			// Tapping the seventh visible TrophyElement, in the parents-first order FindAll
			// yields, selects index 6.
			driver.TapOn (driver.Get (() => GameDriver.FindAll<TrophyElement> (trophies).ElementAt (6)));
			Assert.Equal (6, driver.Get (() => Private (trophies, "selectedIndex")));
			driver.Press (Circle);
			Assert.Equal ("MainMenu", State);
		}

		[Fact]
		public void StatisticsCloseWithContinueAndWithBack ()
		{
			// Cross closes the stats like Continue and Circle like Back. Stats is reached by keys
			// when it will be closed with Cross and by tap when closed with Circle.
			foreach (int key in new[] { Cross, Circle }) {
				driver.ToMainMenu ();
				Choose (G.MainMenu, 2, key == Circle);
				Assert.Equal ("Stats", State);
				driver.Press (key);
				Assert.Equal ("MainMenu", State);
			}
		}

		[Fact]
		public void HowToPlayPagesWithContinueAndClosesAfterTheLastPage ()
		{
			driver.ToMainMenu ();
			Choose (G.MainMenu, 4, false);
			// Three Cross presses page through without leaving HowToPlay.
			for (int i = 0; i < 3; ++i)
				driver.Press (Cross);
			Assert.Equal ("HowToPlay", State);
			driver.TapButton ("Continue");
			Assert.Equal ("MainMenu", State);
			// The tap that closed the last page does not select the menu item under it.
			Assert.Equal (4, driver.Get (() => Selected (G.MainMenu)));
		}

		[Fact]
		public void OptionsLeftAndRightChangeMusicVolumeAndMusicEnabled ()
		{
			driver.ToMainMenu ();
			float volume = driver.Get (() => G.SaveData.MusicVolume);
			// Volume starts at 0.5 so each step can be checked: one Left gives 40% and two Up taps
			// then give 60%, ten points a step.
			driver.Run (() => G.SaveData.MusicVolume = 0.5f);
			Choose (G.MainMenu, 5, true);
			List<UIElement> rows = Items (G.OptionsMenu);
			Func<int, string> text = r => driver.Get (() => ((OptionsMenuItem)rows[r]).ValueTextBlock.Text.Trim ());
			bool enabled = driver.Get (() => G.SaveData.MusicEnabled);
			// Up to two Up presses bring the selection to row 0, the music-enabled row.
			for (int i = 0; i < 2 && driver.Get (() => Selected (G.OptionsMenu)) != 0; ++i)
				driver.Press (GameDriver.Up);
			// Right flips MusicEnabled and the row shows the new value, No once music is off. Left
			// flips it back.
			driver.Press (GameDriver.Right);
			Assert.Equal (!enabled, driver.Get (() => G.SaveData.MusicEnabled));
			Assert.Equal (enabled ? "No" : "Yes", text (0));
			driver.Press (GameDriver.Left);
			Assert.Equal (enabled, driver.Get (() => G.SaveData.MusicEnabled));
			driver.Press (GameDriver.Down);
			driver.Press (GameDriver.Left);
			Assert.Equal ("40%", text (1));
			driver.TapButton ("Up");
			driver.TapButton ("Up");
			Assert.Equal ("60%", text (1));
			driver.Press (Circle);
			Assert.Equal ("MainMenu", State);
			// Restores the volume read before the test.
			driver.Run (() => G.SaveData.MusicVolume = volume);
		}

		[Fact]
		public void ExitConfirmationNoClosesItByTapAndByKey ()
		{
			foreach (bool tap in new[] { true, false }) {
				driver.ToMainMenu ();
				// The confirmation is reached by keys when it will be closed by tap, and by tap
				// when closed with Circle.
				Choose (G.MainMenu, 8, !tap);
				// The popup's first text block mentions exit.
				Assert.Contains ("exit", driver.Get (() => GameDriver.FindAll<TextBlock> (G.UserInterface.ActiveInputUIElement).First ().Text));
				if (tap)
					driver.TapButton ("No");
				else
					driver.Press (Circle);
				Assert.True (driver.Get (() => G.NumPopups == 0 && G.CurrentGameStateName == "MainMenu"));
			}
		}
	}
}
