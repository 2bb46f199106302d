/*
 * Pause screen with a back button. It pauses the game and sets a 0.25 s repeat delay, and on exit
 * it restores the zero delay used in play. Nothing in this class resumes the game.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class PauseDisplaySate : UIGameState
    {
		public PauseDisplaySate(UIElement element) : base(element, true)
        {
        }

		public override void Start ()
		{
			base.Start ();
            PixGame.Instance.PauseGame();
			PixGame.InputManager.RepeatDelay = 0.25f;
		}

		public override void Stop ()
		{
			base.Stop ();
			PixGame.InputManager.RepeatDelay = 0;
        }
    }
}
