/*
 * Checks that options, trophies and checkpoints survive a restart and that the game recovers from
 * an unreadable save. It also checks the save written on losing focus, the addresses printed for
 * link buttons, a real program exiting, the leaderboard list and a save written and read back by
 * name. Most tests work inside the one shared game: they read and change its state through
 * driver.Run and driver.Get, and they tap on-screen text through Choose. Restart reloads the save
 * into the running game instead of starting a new process. Tests that change saved values put them
 * back and end at the main menu, so the next test starts from a known place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	/// <summary>
	/// Tests in the same xUnit collection never run in parallel, which the shared GameDriver
	/// instance needs.
	/// </summary>
	[Collection ("Game")]
	public class ServicesTests
	{
		readonly GameDriver driver = GameDriver.Instance;
		KungFuGame Game { get { return driver.Game; } }
		/// <summary>
		/// The tests read this file as raw XML text to check what the game actually wrote.
		/// </summary>
		static readonly string SaveFile = Path.Combine (GameDriver.SaveFolder, "SaveGame.xml");

		[Fact]
		public void OptionsChangedInTheMenuAreStillSetAfterARestart ()
		{
			driver.ToMainMenu ();
			bool music = driver.Get (() => Game.SaveData.MusicEnabled);
			float volume = driver.Get (() => Game.SaveData.MusicVolume);
			Choose ("Options");
			// The asserts after the restart expect these four presses to flip music on or off,
			// lower the volume by 0.1 and return to the main menu.
			driver.Press (GameDriver.Right);
			driver.Press (GameDriver.Down);
			driver.Press (GameDriver.Left);
			driver.Press (GameDriver.Circle);
			Assert.Equal ("MainMenu", driver.Get (() => Game.CurrentGameStateName));

			driver.Run (() => Game.Exiting ()); // the window closes
			Restart ();
			// The XML stores the bool in lower case, so if music started on, the text looked for
			// is <MusicEnabled>false</MusicEnabled>; bool.ToString gives "False", hence ToLower.
			Assert.Contains ("<MusicEnabled>" + (!music).ToString ().ToLower () + "</MusicEnabled>", File.ReadAllText (SaveFile));
			// Both the saved flag and the game's live flag must be flipped, which shows that
			// loading applies the saved option to the game.
			Assert.Equal (new[] { !music, !music }, driver.Get (() => new[] { Game.SaveData.MusicEnabled, Game.MusicEnabled }));
			// Compared to three decimal places; a starting volume of 1 must come back as 0.9.
			Assert.Equal (volume - 0.1f, driver.Get (() => Game.MusicVolume), 3);
			Choose ("Options");
			Assert.NotNull (driver.Find (music ? "No " : "Yes  "));
			// The label is the rounded percentage, so a volume of 0.9 must show as "90%".
			Assert.NotNull (driver.Find (Math.Round ((volume - 0.1f) * 100) + "%"));
			// Restores the player's original options so later tests start with the same music
			// settings.
			driver.Run (() => { Game.SaveData.MusicEnabled = music; Game.SaveData.MusicVolume = volume; });
			driver.ToMainMenu ();
		}

		[Fact]
		public void TrophyAndCheckpointAreKeptOverARestart ()
		{
			StartStory ();
			// Places the player 40 units before the last trial checkpoint so that it reaches the
			// checkpoint within the 120 that Until allows.
			driver.Run (() => { Game.AwardTrophy ("CreditWatcher"); Game.Player.X = Room.LastTrialCheckpoint - 40; });
			driver.Until (() => Game.CheckPointPosition == Room.LastTrialCheckpoint, 120, "checkpoint passed");
			driver.ToMainMenu ();
			// Trophies are saved as <string> entries of a list.
			Assert.Contains ("<string>CreditWatcher</string>", File.ReadAllText (SaveFile));

			Restart ();
			Assert.True (driver.Get (() => Game.Trophies ["CreditWatcher"].Awarded));
			Choose ("Play");
			Choose ("Story Mode");
			Choose ("Normal");
			// With a checkpoint saved, choosing Normal opens the start point menu instead of going
			// straight into play.
			Assert.Equal ("StartPointSelectMenu", driver.Get (() => Game.CurrentGameStateName));
			Choose ("Continue Game");
			// Continue Game must resume at or past the saved checkpoint, not at the start.
			driver.Until (() => Game.Player.X >= Room.LastTrialCheckpoint && !Game.Paused, 240, "run from the checkpoint");
			// Clears the first checkpoint entry so that later story runs are not resumed from it.
			driver.Run (() => Game.SaveData.CheckPointPosition [0] = 0);
			driver.ToMainMenu ();
		}

		[Fact]
		public void UnreadableSaveStartsFresh ()
		{
			driver.ToMainMenu ();
			// Writes a save that holds a trophy, so the test can show the trophy is lost when the
			// file can't be read.
			driver.Run (() => { Game.AwardTrophy ("CreditWatcher"); Game.WriteSaveData (); });
			string kept = File.ReadAllText (SaveFile);
			try {
				// The asserts expect a file that isn't XML to give a fresh SaveData: no trophies,
				// with ShowHowTo and music on.
				File.WriteAllText (SaveFile, "garbage <<< not a save");
				Restart ();
				Assert.Empty (driver.Get (() => Game.SaveData.AwardedTrophies));
				Assert.False (driver.Get (() => Game.Trophies ["CreditWatcher"].Awarded));
				Assert.True (driver.Get (() => Game.SaveData.ShowHowTo && Game.SaveData.MusicEnabled));
			} finally {
				// Puts the kept file back and reloads it even if an assert failed, so the shared
				// game doesn't keep the fresh state.
				File.WriteAllText (SaveFile, kept);
				Restart ();
			}
		}

		[Fact]
		public void LosingTheWindowFocusWritesTheSave ()
		{
			driver.ToMainMenu ();
			// Deleting the file first means that its existence afterwards can only come from the
			// save written on losing focus.
			File.Delete (SaveFile);
			driver.LoseFocus ();
			Assert.True (File.Exists (SaveFile));
		}

		[Fact]
		public void VisitOurWebsiteAndTheSocialLinksPrintTheAddress ()
		{
			driver.ToMainMenu ();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter ();
			// Link buttons print "Browser: " and the address to the console, so output is captured
			// here and restored in finally for later tests.
			Console.SetOut (output);
			try {
				Choose ("About");
				Choose ("Visit Our Website");
				Assert.Matches ("Browser: http://\\S+", output.ToString ());
				// The button text holds a newline and capitals; the printed address must be the
				// lower-case form.
				Choose ("Facebook:\nfacebook.com/ExampleGameStudio");
				Assert.Contains ("Browser: http://facebook.com/examplegamestudio", output.ToString ());
			} finally {
				Console.SetOut (console);
			}
			Choose ("Continue");
			// Continue must close the last popup that the links opened.
			Assert.Equal (0, driver.Get (() => Game.NumPopups));
		}

		[Fact]
		public void YesExitWritesTheSaveAndEndsTheProgram ()
		{
			// The real program in a folder of its own (its saves are beside it), driven by keys.
			string bin = AppContext.BaseDirectory, app = Directory.CreateTempSubdirectory ("kungfu").FullName;
			// Copies the assemblies and json config into a temp folder, and links Content and
			// runtimes there, so the program's save lands in that folder and not in the test's
			// save folder.
			foreach (string file in Directory.GetFiles (bin, "*.dll").Concat (Directory.GetFiles (bin, "KungFuFight.*.json")))
				File.Copy (file, Path.Combine (app, Path.GetFileName (file)));
			foreach (string dir in new[] { "Content", "runtimes" })
				Directory.CreateSymbolicLink (Path.Combine (app, dir), Path.Combine (bin, dir));
			ProcessStartInfo start = new ProcessStartInfo ("dotnet", Path.Combine (app, "KungFuFight.dll"));
			// Selects OpenAL Soft's null backend, so the program runs without an audio device.
			start.Environment ["ALSOFT_DRIVERS"] = "null";
			using (Process game = Process.Start (start)) {
				try {
					// xdotool waits until the process has a visible window; its first window id is
					// used.
					string window = XDoTool ("search --sync --onlyvisible --pid " + game.Id).Split ('\n') [0];
					XDoTool ("windowfocus --sync " + window);
					// Taps beside the menu skip the splash and the logo intro; the main menu opens on Play.
					for (int i = 0; i < 12; ++i) {
						XDoTool ("mousemove --window " + window + " 40 500 click 1");
						Thread.Sleep (500);
					}
					Thread.Sleep (2000);
					// The test relies on this key sequence, sent from Play with 300 ms between
					// keys, to choose exit and confirm it.
					XDoTool ("key --delay 300 Up Up z s");
					Assert.True (game.WaitForExit (10000), "the program ended");
					Assert.Equal (0, game.ExitCode);
				} finally {
					// Kills the program if an assert failed so that it doesn't keep running.
					if (!game.HasExited)
						game.Kill ();
				}
			}
			// The exit path must have written the save into Documents beside the copied program.
			Assert.Contains ("<UserName>Guest</UserName>", File.ReadAllText (Path.Combine (app, "Documents", "SaveGame.xml")));
			Directory.Delete (app, true);
		}

		[Fact]
		public void LeaderboardScreenListsScoresBestFirstWithRanksFiltersFriendsAndScrolls ()
		{
			driver.ToMainMenu ();
			// Three distinct scores plus thirty 1s give enough rows for the list to scroll below.
			foreach (string score in new[] { "9", "120", "15" }.Concat (Enumerable.Repeat ("1", 30)))
				driver.Run (() => AppStore.LeaderboardInterface.SetScore ("InfiniteFortressHard", score));
			Choose ("Leaderboards");
			Choose ("Hard");
			Assert.NotNull (driver.Find ("All Players"));
			driver.Frames (2);
			List<LeaderboardScore> rows = Rows ();
			Assert.True (rows.Count >= 33);
			// Parses the scores as numbers so that the order is checked numerically (120 before 15
			// before 9), not as text.
			Assert.Equal (rows.Select (r => long.Parse (r.Score)).OrderByDescending (n => n), rows.Select (r => long.Parse (r.Score)));
			// Ranks start at 0 and follow the row order with no gaps.
			Assert.Equal (Enumerable.Range (0, rows.Count), rows.Select (r => r.Rank));
			Assert.All (rows, r => Assert.Equal ("Guest", r.User));
			// Each Filter tap switches the heading, first to Friends Only and then back to All
			// Players.
			foreach (string filter in new[] { "Friends Only", "All Players" }) {
				Choose ("Filter");
				Assert.NotNull (driver.Find (filter));
			}
			// A swipe up scrolls the list.
			UILayout area = driver.Get (() => List ().ContentLayout);
			// Starts 20 px inside the list's left edge and 10 px above its bottom, then drags 100
			// px upward.
			driver.Drag (area.Offset.X + 20, area.Offset.Y + area.Height - 10, -100);
			// Reads the list's private scroll offset; a 100 px drag must have moved it more than
			// 50.
			Assert.True (driver.Get (() => (float)typeof (SwipeList).GetField ("offset", Flags).GetValue (List ())) > 50);
			driver.Press (GameDriver.Circle);
			Assert.Equal ("LeaderboardSelect", driver.Get (() => Game.CurrentGameStateName));
			driver.ToMainMenu ();
		}

		[Fact]
		public void SaveRoundTripKeepsEveryFieldAndReadingAMissingSaveThrows ()
		{
			driver.ToMainMenu ();
			driver.Run (() => {
				SaveData data = new SaveData ();
				data.SetUser ("Guest");
				data.AwardedTrophies.Add ("NoCigar");
				data.MidPointEnabled [1] = true;
				data.CheckPointPosition [2] = 1234.5f;
				data.Stats.EnemiesKilled = 7;
				Game.WriteSaveData ("RoundTrip", data);
				SaveData read = (SaveData)Game.ReadSaveData ("RoundTrip", typeof (SaveData));
				// The read copy already holds Guest, so SetUser must not add a second entry, as
				// Assert.Single checks.
				read.SetUser ("Guest");
				Assert.Equal (new[] { "NoCigar" }, read.AwardedTrophies);
				Assert.True (read.MidPointEnabled [1]);
				Assert.Equal (1234.5f, read.CheckPointPosition [2]);
				Assert.Equal (7, read.Stats.EnemiesKilled);
				Assert.Single (read.UserData);
				// A named read with no file behind it throws; it does not start fresh.
				Assert.ThrowsAny<Exception> (() => Game.ReadSaveData ("NoSuchSave", typeof (SaveData)));
			});
			File.Delete (Path.Combine (GameDriver.SaveFolder, "RoundTrip.xml"));
		}

		/// <summary>A restart in the shared game: the program's start values, then the save read as Loading reads it.</summary>
		void Restart ()
		{
			driver.Run (() => {
				// Clearing the private saveData and resetting the live music fields means every
				// value checked afterwards comes from the file, not from memory.
				typeof (KungFuGame).GetField ("saveData", Flags).SetValue (Game, null);
				Game.MusicEnabled = true;
				Game.MusicVolume = 1;
				Game.ReadSaveData ();
			});
		}

		const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

		/// <summary>
		/// Reads the leaderboard's private list by reflection.
		/// </summary>
		SwipeList List () { return (SwipeList)typeof (LeaderboardDisplay).GetField ("scoreSwipeList", Flags).GetValue (Game.LeaderboardDisplay); }

		/// <summary>
		/// Takes the rows on the game's side and keeps only score items.
		/// </summary>
		List<LeaderboardScore> Rows () { return driver.Get (() => List ().Items.OfType<LeaderboardScore> ().ToList ()); }

		/// <summary>Story mode on Normal from the main menu, as a new game, until the hero runs.</summary>
		void StartStory ()
		{
			driver.ToMainMenu ();
			Choose ("Play");
			Choose ("Story Mode");
			Choose ("Normal");
			// A saved checkpoint opens the start point menu first; New Game skips past it.
			if (driver.Get (() => Game.CurrentGameStateName) == "StartPointSelectMenu")
				Choose ("New Game");
			driver.WaitForState ("TitleSequence", 60);
			driver.Frames (40);
			driver.Press (GameDriver.Cross);
			CloseHowToPlay ();
		}

		void CloseHowToPlay ()
		{
			// Waits for either the how-to screen or live play, since whether the how-to screen
			// appears depends on the save.
			driver.Until (() => Game.CurrentGameStateName == "HowToPlay" || (Game.CurrentGameStateName == "InGame" && !Game.Paused && Game.Player.Enabled), 300, "play");
			// Presses Cross until the how-to screen is gone, because it may take more than one
			// page.
			while (driver.Get (() => Game.CurrentGameStateName) == "HowToPlay")
				driver.Press (GameDriver.Cross);
		}

		/// <summary>Taps the button or text with this text, as the user does.</summary>
		void Choose (string text)
		{
			// One frame first, so the screen reflects earlier input before its text is searched.
			driver.Frames (1);
			driver.TapOn (driver.Find (text));
		}

		static string XDoTool (string arguments)
		{
			// Returns the trimmed standard output, such as the window id that the search prints.
			using (Process xdotool = Process.Start (new ProcessStartInfo ("xdotool", arguments) { RedirectStandardOutput = true }))
				return xdotool.StandardOutput.ReadToEnd ().Trim ();
		}
	}
}
