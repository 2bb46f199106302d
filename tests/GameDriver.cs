using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using KungFuFight;
using PixelEngine;
using Sce.PlayStation.Core.Environment;
using Xunit;

namespace KungFuFight.Tests
{
	/// <summary>
	/// The real program, joined as AppMain joins it (PSMHost + KungFuGame), on one thread of its own
	/// (the GL context belongs to the thread that made it). One game per test process: every test
	/// class that uses it is in the "Game" collection, so they run one after another.
	/// </summary>
	public sealed class GameDriver
	{
		static readonly Lazy<GameDriver> instance = new Lazy<GameDriver> (() => new GameDriver ());
		public static GameDriver Instance { get { return instance.Value; } }

		readonly BlockingCollection<Action> work = new BlockingCollection<Action> ();
		PSMHost host;

		public KungFuGame Game { get; private set; }

		/// <summary>Every state the game has been in, in order, as seen after each frame.</summary>
		public readonly System.Collections.Generic.List<string> StatesSeen = new System.Collections.Generic.List<string> ();

		public static string SaveFolder { get { return Path.Combine (AppContext.BaseDirectory, "Documents"); } }

		GameDriver ()
		{
			// Each run starts without a save.
			if (Directory.Exists (SaveFolder))
				Directory.Delete (SaveFolder, true);

			Thread thread = new Thread (() => {
				foreach (Action action in work.GetConsumingEnumerable ())
					action ();
			}) { IsBackground = true };
			thread.Start ();

			Run (() => {
				host = new PSMHost ();
				Game = new KungFuGame (host.ScreenWidth, host.ScreenHeight, false, true);
				host.StartGame (Game);
			});
		}

		/// <summary>Runs an action on the game's thread and waits for it.</summary>
		public void Run (Action action)
		{
			Exception error = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim ()) {
				work.Add (() => {
					try { action (); } catch (Exception e) { error = e; }
					done.Set ();
				});
				done.Wait ();
			}
			if (error != null)
				throw new Exception ("on the game thread", error);
		}

		public T Get<T> (Func<T> read)
		{
			T value = default (T);
			Run (() => value = read ());
			return value;
		}

		/// <summary>One pass of AppMain's loop per frame.</summary>
		public void Frames (int count)
		{
			Run (() => {
				for (int i = 0; i < count; ++i) {
					SystemEvents.CheckEvents ();
					host.Update ();
					string state = Game.CurrentGameStateName;
					if (StatesSeen.Count == 0 || StatesSeen [StatesSeen.Count - 1] != state)
						StatesSeen.Add (state);
				}
			});
		}

		/// <summary>Steps frames until the condition holds; fails after maxFrames.</summary>
		public void Until (Func<bool> condition, int maxFrames, string what)
		{
			for (int i = 0; i < maxFrames; ++i) {
				if (Get (condition))
					return;
				Frames (1);
			}
			Assert.Fail ("not reached in " + maxFrames + " frames: " + what);
		}

		public void WaitForState (string name, int maxFrames = 600)
		{
			Until (() => Game.CurrentGameStateName == name, maxFrames, "state " + name + " (now " + Get (() => Game.CurrentGameStateName) + ")");
		}

		/// <summary>
		/// Brings the game to the main menu: through the start path (intro skipped with a tap) the
		/// first time, else by setting the state, which ends any run.
		/// </summary>
		public void ToMainMenu ()
		{
			if (Get (() => Game.SaveData == null)) {
				WaitForState ("KungFuLogo", 300);
				Frames (10);
				Tap (480, 272);
				WaitForState ("MainMenu", 120);
			} else {
				Run (() => {
					// A failed test may have left a popup or the death panel open.
					while (Game.NumPopups > 0)
						Game.ClosePopup (Game.UserInterface.ActiveInputUIElement);
					foreach (ResetUI panel in FindAll<ResetUI> (Game.UserInterface.RootUIElement).ToList ()) {
						Game.UserInterface.PopActiveInputElement ();
						panel.Visible = false;
					}
					Game.ResumeGame ();
					Game.SetGameState ("MainMenu");
				});
				Frames (2);
			}
		}

		// Keys as the README's key table maps them to the console's buttons.
		public const int Cross = 'z', Circle = 'x', Square = 'a', Triangle = 's', Start = 13, Select = 8;
		public const int Right = 0x4000004F, Left = 0x40000050, Down = 0x40000051, Up = 0x40000052;

		/// <summary>Presses and releases a key through SDL's event queue, then runs a few frames.</summary>
		public void Press (int key, int framesAfter = 3)
		{
			KeyDown (key);
			Frames (1);
			KeyUp (key);
			Frames (framesAfter);
		}

		public void KeyDown (int key) { PushKey (0x300, key); }
		public void KeyUp (int key) { PushKey (0x301, key); }

		/// <summary>A tap of the left mouse button (the touch screen) at a screen point.</summary>
		public void Tap (float x, float y, int framesAfter = 3)
		{
			PushMouse (0x401, (int)x, (int)y);
			Frames (1);
			PushMouse (0x402, (int)x, (int)y);
			Frames (framesAfter);
		}

		/// <summary>The window loses the input focus, as when another window is chosen.</summary>
		public void LoseFocus ()
		{
			byte[] e = new byte[64];
			BitConverter.GetBytes (0x200).CopyTo (e, 0);
			e[12] = 13;
			SDL_PushEvent (e);
			Frames (2);
		}

		/// <summary>Drags one touch (the mouse) from a point by dy, in steps.</summary>
		public void Drag (float x, float y, float dy)
		{
			for (int i = 0; i <= 6; ++i) {
				PushMouse (i == 0 ? 0x401 : i == 6 ? 0x402 : 0x400, (int)x, (int)(y + dy * Math.Min (i, 5) / 5));
				Frames (i == 6 ? 3 : 1);
			}
		}

		/// <summary>The visible elements of type T in a UI tree, parents first.</summary>
		public static IEnumerable<T> FindAll<T> (UIElement e) where T : UIElement
		{
			if (e == null || !e.Visible)
				yield break;
			if (e is T)
				yield return (T)e;
			IEnumerable<UIElement> inner = e is UIContainer ? ((UIContainer)e).Children.ToList () : e is UIElementWrapper ? new[] { ((UIElementWrapper)e).Child } : new UIElement[0];
			foreach (UIElement c in inner)
				foreach (T t in FindAll<T> (c))
					yield return t;
		}

		/// <summary>The topmost visible button or text with this text where input goes now, or null.</summary>
		public UIElement Find (string text)
		{
			return Get (() => FindAll<UIElement> (Game.UserInterface.ActiveInputUIElement ?? Game.UserInterface.RootUIElement)
				.LastOrDefault (e => (e as TextTouchButton)?.Text == text || (e as TextBlock)?.Text == text));
		}

		public void TapOn (UIElement e)
		{
			UILayout l = Get (() => e.ContentLayout);
			Tap (l.Offset.X + l.Width / 2, l.Offset.Y + l.Height / 2, 5);
		}

		/// <summary>Taps the visible button with one of the labels in the element that has the input.</summary>
		public void TapButton (params string[] texts)
		{
			Frames (1);
			TapOn (Get (() => FindAll<TextTouchButton> (Game.UserInterface.ActiveInputUIElement).Last (b => texts.Contains (b.Text.Trim ()))));
		}

		[DllImport ("libSDL2-2.0.so.0")] static extern int SDL_PushEvent (byte[] sdlEvent);

		static void PushKey (int type, int key)
		{
			byte[] e = new byte[64];
			BitConverter.GetBytes (type).CopyTo (e, 0);
			e[12] = (byte)(type == 0x300 ? 1 : 0);
			BitConverter.GetBytes (key).CopyTo (e, 20);
			SDL_PushEvent (e);
		}

		static void PushMouse (int type, int x, int y)
		{
			byte[] e = new byte[64];
			BitConverter.GetBytes (type).CopyTo (e, 0);
			e[16] = 1;
			e[17] = (byte)(type == 0x401 ? 1 : 0);
			e[18] = 1;
			BitConverter.GetBytes (x).CopyTo (e, 20);
			BitConverter.GetBytes (y).CopyTo (e, 24);
			SDL_PushEvent (e);
		}
	}

	[CollectionDefinition ("Game")]
	public class GameCollection
	{
	}
}
