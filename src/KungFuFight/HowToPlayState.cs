/*
 * Shows the how-to-play screen with the player hidden. Stopping it clears SaveData.ShowHowTo and
 * makes the player visible again.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class HowToPlayState : UIGameState
    {
		public HowToPlayState(UIElement element) : base(element, false)
        {
        }

		public override void Start ()
		{
			base.Start ();
			KungFuGame.Instance.Player.Visible = false;
		}

		public override void Stop ()
		{
			base.Stop ();

			KungFuGame.Instance.SaveData.ShowHowTo = false;
			KungFuGame.Instance.Player.Visible = true;
        }
    }
}
