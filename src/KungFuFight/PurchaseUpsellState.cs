/*
 * Upsell screen that pauses the game when shown and resumes it when stopped, so play is frozen
 * while it is up.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class PurchaseUpsellState : UIGameState
    {
		public PurchaseUpsellState(UIElement element) : base(element, false)
        {
        }

		public override void Start()
		{
			base.Start ();
			PixGame.Instance.PauseGame();
        }

		public override void Stop()
		{
			base.Stop ();
			PixGame.Instance.ResumeGame();
        }
    }
}
