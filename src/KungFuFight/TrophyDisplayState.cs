/*
 * Trophy screen with a back button.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class TrophyDisplayState : UIGameState
    {
        public TrophyDisplayState(UIElement element) : base(element, true)
		{
        }

		public override void Start ()
		{
			base.Start ();
            // The repeat delay is set after base.Start zeroes it. The element is cast to
            // TrophyDisplay, so this state must be built with one, and it gets a zero-time Update
            // before being shown.
            PixGame.InputManager.RepeatDelay = 0.25f;
            ((TrophyDisplay)element).Update(0);
        }
    }
}
