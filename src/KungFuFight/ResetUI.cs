/*
 * Panel shown after a reset, with a framed box holding a rotating tip and the retry choices. The
 * constructor builds either dialog buttons or hint text lines, based on the same
 * touch-or-controller test that Show repeats, so only one of the two field pairs is set. Show
 * pauses the game, cycles to the next tip, shows the retry or restart choice for haveCheckPoint,
 * and pushes itself as the active input element. HandleInput and DoMainMenu undo this by hiding
 * the panel, resuming and popping the input element. Continue or Back then ends the game with the
 * checkpoint flag, and MainMenu asks for confirmation first.
 */
using PixelEngine;
using Sce.PlayStation.Core.Input;

namespace KungFuFight
{
	public class ResetUI : Dock
	{

		public ResetUI ()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			Children.Add (new NinePatch (PixGame.Instance.GetImage ("OutlineBoxNinePatch"), PixGame.PixelScale * 14, PixGame.PixelScale * 14, true)
			{
				Width = KungFuGame.OutlineBoxWidth,
				Height = KungFuGame.OutlineBoxHeight,
			});

			VerticalStack stack = new VerticalStack ()
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				Height = KungFuGame.OutlineBoxHeight * 0.8f,
				VerticalAlignment = EVerticalAlignment.Top,
			};

			Children.Add (stack);

			HorizontalStack tipStack = new HorizontalStack ()
			{
				VerticalAlignment = EVerticalAlignment.Center,
				Greedy = true
			};

			tipStack.Children.Add (new TextBlock ()
			{
				Text = "Tip:  ",
				TextColor = new PixColor (255, 255, 0, 255),
			});

			tipStack.Children.Add (tipText = new TextBlock ()
			{
				VerticalAlignment = EVerticalAlignment.Center,
			});

			stack.Children.Add (tipStack);

			if (KungFuGame.UseTouchControls || PixGameBase.InputManager.UseControllerAsPrimaryInput ())
			{
				HorizontalStack buttonStack = new HorizontalStack ()
				{
					VerticalAlignment = EVerticalAlignment.Bottom,
					VerticalPadding = PixGame.PixelScale * 5,
					HorizontalAlignment = EHorizontalAlignment.Center,
				};

				// Both choices share the input name "Continue", and Show makes only one of them
				// visible, so either press leads to EndGame with the stored flag.
				buttonStack.Children.Add (retryButton = new DialogButton ("Continue", "Retry From Checkpoint"));
				buttonStack.Children.Add (restartButton = new DialogButton ("Continue", "Try Again"));
				buttonStack.Children.Add (new DialogButton ("MainMenu", "Main Menu"));
				Children.Add (buttonStack);
			}
			else
			{ 
			stack.Children.Add (retryText = new TextBlock ()
			{
         	Text = "[x] Retry From CheckPoint     [Back] Main Menu",
 				VerticalPadding = PixGame.PixelScale * 5,
			});

			stack.Children.Add (restartText = new TextBlock ()
			{
				Text = "[x] Try Again     [Back] Main Menu",
				VerticalPadding = PixGame.PixelScale * 5,
				});
			}
			}

		public void Show (bool haveCheckPoint)
		{
			this.haveCheckPoint = haveCheckPoint;

			Visible = true;

			PixGame.Instance.PauseGame ();

			// Tips cycle in order and wrap: after the last of the seven tips, index 6, the next
			// Show uses index 0.
			tipText.Text = tips [tipPos];
			tipPos = (tipPos + 1) % tips.Length;

			if (KungFuGame.UseTouchControls || PixGameBase.InputManager.UseControllerAsPrimaryInput ())
			{
			retryButton.Visible = haveCheckPoint;
			restartButton.Visible = !haveCheckPoint;
		}
			else
			{
				retryText.Visible = haveCheckPoint;
				restartText.Visible = !haveCheckPoint;
			}
			PixGame.Instance.UserInterface.PushActiveInputElement (this);
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public override void HandleInput (PixInputManager inputManager)
		{
		// Continue and MenuBack are handled alike: hide, resume, play a sound, pop the input
		// element, then call EndGame with the flag saved by Show.
		if (PixGameBase.InputManager.WasClicked ("Continue") || PixGameBase.InputManager.WasClicked ("MenuBack"))
			{
				Visible = false;
				KungFuGame.Instance.ResumeGame ();

			PixGame.Instance.PlaySound ("MenuSelect");

				PixGame.Instance.UserInterface.PopActiveInputElement ();

			KungFuGame.Instance.EndGame (haveCheckPoint);

			}

			// A separate if rather than an else, so MainMenu is checked even on a frame where the
			// branch above ran.
			if (PixGameBase.InputManager.WasClicked ("MainMenu"))
			{
				PixGame.Instance.PlaySound ("MenuMove");
			KungFuGame.Instance.ShowResetAreYouSurePopup ("Yes, please", DoMainMenu, null);
			}
		}

		void DoMainMenu ()
		{
			Visible = false;
			KungFuGame.Instance.ResumeGame ();
			PixGame.Instance.UserInterface.PopActiveInputElement ();
			PixGame.Instance.SetGameState ("MainMenu");
		}

		string[] tips = new string[]
		{
		"You can kick while sliding/jumping.",
		"Wooden crates are breakable.",
		"You can slide under tables.",
		"Some enemies have weapons\nthat you need to avoid.",
		"Slide on tables to break stuff.",
		"You can't slide forever...",
		
		"Some enemies give clues\nabout their intended behavior.",
		};

		int tipPos = 0;
		/// <summary>
		/// Saved by Show for HandleInput to pass to EndGame.
		/// </summary>
		bool haveCheckPoint;
		TextBlock tipText;
		TextBlock retryText;
		TextBlock restartText;
		DialogButton retryButton;
		DialogButton restartButton;
	}
}
