/*
 * Base for menu screens that adds a 0.25 s input repeat delay on top of UIGameState.
 */
using PixelEngine;

namespace KungFuFight
{

    public class MenuGameState : UIGameState
    {
		public MenuGameState(UIElement element, bool showBackButton) : base (element, showBackButton)
        {
        }

        public override void Start()
        {
            base.Start();
            // This is set after base.Start, which zeroes the delay, so the menu value wins.
            PixGame.InputManager.RepeatDelay = 0.25f;
        }

    }
}
