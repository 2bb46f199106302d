/*
 * Two centered dialogs. PlaytestStatsDisplay writes play statistics into one text block and makes
 * itself visible each time SetStats is called; its Continue input exits the game and MenuBack goes
 * to the main menu. PurchaseUpsellDisplay shows a framed message with a purchase button and a
 * give-up button. Purchase calls PurchaseGame, and giving up asks for confirmation before popping
 * the state and switching to MainMenu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PixelEngine;
using Sce.PlayStation.Core.Input;

namespace KungFuFight
{
	public class PlaytestStatsDisplay : Dock
	{
		TextBlock statsText;
		StringBuilder statsSB = new StringBuilder ();

		public PlaytestStatsDisplay ()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			Children.Add (statsText = new TextBlock ()
			{
				HorizontalPadding = PixGame.PixelScale * 8,
				VerticalPadding = PixGame.PixelScale * 8,
			});
		}

		public void SetStats (float playSeconds, float trialSeconds, int numDeaths, int maxPenetration, string gamerTag)
		{
			Visible = true;

		// The builder is a field reused across calls, so it is emptied first.
		statsSB.Remove (0, statsSB.Length);

			// A null gamer tag leaves out the comma and name entirely.
			statsSB.Append ("Thanks for playing" + (gamerTag == null ? "" : ", " + gamerTag) + "!  Please help me out\nby giving me these numbers.\n\nThanks!\n\n");

			statsSB.Append ("Play Time: ");
			// Play time as minutes and seconds: 125.7 seconds gives minutes 2 and seconds 5.
			PixUtil.AppendNumber (statsSB, (int) (playSeconds / 60));
			statsSB.Append (":");
			PixUtil.AppendNumber (statsSB, (int) (playSeconds % 60), 2);

			// Trial time is appended in parentheses only when it is positive.
			if (trialSeconds > 0)
			{
				// Trial
				statsSB.Append (" (");
				PixUtil.AppendNumber (statsSB, (int) (trialSeconds / 60));
				statsSB.Append (":");
				PixUtil.AppendNumber (statsSB, (int) (trialSeconds % 60), 2);
				statsSB.Append (")");
			}

			statsSB.Append ("\nDeaths: " + numDeaths);
			// Integer division by 10, so a penetration of 257 shows as 25.
			statsSB.Append ("\nMax Distance: " + maxPenetration / 10);

			statsSB.Append ("\n\n[x] Exit Game    [Back] Return");

			statsText.Text = statsSB.ToString ();
		}

		public override void HandleInput (PixInputManager inputManager)
		{
			if (inputManager.WasClicked ("Continue"))
		{
				PixGame.Instance.Exit ();
			}
		else if (PixGameBase.InputManager.WasClicked ("MenuBack"))
			{
				PixGame.Instance.PlaySound ("MenuSelect");
			PixGame.Instance.SetGameState ("MainMenu");
		}
		}
	}

	public class PurchaseUpsellDisplay : Dock
	{
		public PurchaseUpsellDisplay ()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			// The frame uses the shared outline box width and height.
			Children.Add (new NinePatch (PixGame.Instance.GetImage ("OutlineBoxNinePatch"), PixGame.PixelScale * 14, PixGame.PixelScale * 14, true)
			{
				Width = KungFuGame.OutlineBoxWidth,
				Height = KungFuGame.OutlineBoxHeight,
			});

			TextBlock text = new TextBlock ()
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Center,
			};

			text.Text = "To continue your journey of rescue\nand revenge, you must purchase\nthe full version.\n";


			HorizontalStack hStack = new HorizontalStack ()
			{
				VerticalAlignment = EVerticalAlignment.Bottom,
				VerticalPadding = PixGame.PixelScale * 5,
				HorizontalAlignment = EHorizontalAlignment.Center,
			};
			hStack.Children.Add (new DialogButton ("Purchase", "Fight on!")
				{
				HorizontalPadding = 10,
			});
			hStack.Children.Add (new DialogButton ("MenuBack", "Give up")
				{
				HorizontalPadding = 10,
				});

			Children.Add (hStack);
			

			// The message text is added after the button row.
			Children.Add (text);
		}

		public override void HandleInput (PixInputManager inputManager)
		{
			if (inputManager.WasClicked ("Purchase"))
		{
				PixGame.Instance.PurchaseGame ();
		}
		else if (PixGameBase.InputManager.WasClicked ("MenuBack"))
			{
				// Confirmation with no cancel handler; on confirm it pops the current state, then
				// switches to MainMenu.
				KungFuGame.Instance.ShowResetAreYouSurePopup ("Yes, please", () =>
				{
					PixGame.Instance.PopGameState ();

			PixGame.Instance.SetGameState ("MainMenu");
		}, null);
	}
		}
	}
}
