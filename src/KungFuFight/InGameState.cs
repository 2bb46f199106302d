/*
 * Game state for active play. On entry it turns off key repeat and hides the gamer display and
 * outline box. Each frame it checks for a pause request. On exit it resets the sky backdrop to the
 * full screen and stops the game.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class InGameState : PixGameState
    {
		public override void Start ()
		{
			base.Start ();
			PixGame.InputManager.RepeatDelay = 0;
			KungFuGame.Instance.GamerDisplay.Visible = false;
			KungFuGame.Instance.OutlineBox.Visible = false;
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);

			// A pause request is ignored unless the current state is InGame, the game is not
			// already paused and no popup is open, so the pause UI is never opened twice or over a
			// popup.
			if(PixGame.InputManager.WasClicked("ShowPauseMenu") && KungFuGame.Instance.CurrentGameStateName == "InGame")
			{
				if(!PixGame.Instance.Paused && KungFuGame.Instance.NumPopups == 0)
				{
			        PixGame.Instance.PlaySound("MenuSelect");
					KungFuGame.Instance.ShowPauseUI();
				}
			}
		}

		public override void Stop ()
		{
			base.Stop ();
			KungFuGame.Instance.SkyBackdrop.SetScreenRectangle(new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight));
            KungFuGame.Instance.StopGame();
        }
    }
}
