/*
 * Pause menu with two rows of two buttons: how-to-play and the trophy case, each pushed as a game
 * state, then statistics and a return to the main menu behind a confirmation popup. Back pops the
 * pause state and resumes play. Confirming the main menu does the same pop and resume and then
 * switches the state to MainMenu.
 */
using PixelEngine;
using Sce.PlayStation.Core.Input;

namespace KungFuFight
{
	public class PauseDisplay : MultiRowMenu
	{
		public PauseDisplay ()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Center;

			StartRow ();
			AddMenuItem (new MenuButton ("MenuHowTo", "How To Play", () =>
			{
				PixGame.Instance.PushGameState ("HowToPlay");
			}));
		AddMenuItem (new MenuButton ("MenuTrophy", "Trophy Case", () =>
			{
				PixGame.Instance.PushGameState ("TrophyCase");
			}));

			StartRow ();
			AddMenuItem (new MenuButton ("MenuStats", "Statistics", () =>
			{
				KungFuGame.Instance.ShowStats (true);
			}));
			AddMenuItem (new MenuButton ("MenuExit", "Main Menu", () =>
			{
				// Cancel has an empty body, so declining the confirmation leaves the pause menu as
				// it is.
				KungFuGame.Instance.ShowResetAreYouSurePopup ("Yes, please", DoMainMenu, Cancel);
		}));
		}


		public void ResetMenu ()
		{

		}

		public override void HandleInput (PixInputManager inputManager)
		{
			base.HandleInput (inputManager);

			if (inputManager.WasClicked ("MenuBack"))
			{
			PixGame.Instance.PlaySound ("MenuMove");

			PixGame.Instance.PopGameState ();
			PixGame.Instance.ResumeGame ();
			}
		}

		void Cancel ()
		{

		}

		void DoMainMenu ()
		{
			// Pops the pause state and resumes before switching to MainMenu.
			PixGame.Instance.PopGameState ();
			PixGame.Instance.ResumeGame ();
			PixGame.Instance.SetGameState ("MainMenu");
		}
	}
}
