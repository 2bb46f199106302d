/*
 * Base state for screens built around one UI element. Start shows the element, an optional back
 * button and the outline box, fades in, and asks for a layout pass. Stop hides the element and the
 * back button. Subclasses that need key repeat must set it after base.Start, because Start zeroes
 * it.
 */
using PixelEngine;

namespace KungFuFight
{
    public class UIGameState : PixGameState
    {
        /// <summary>
        /// Subclasses read this element directly, as TrophyDisplayState casts it.
        /// </summary>
        protected UIElement element;
		/// <summary>
		/// Subclasses may change this in their constructor before Start passes it to FadeIn.
		/// </summary>
		protected float fadeSeconds = 0.0f;
        private bool showBackButton;

		public UIGameState(UIElement element, bool showBackButton)
        {
            this.element = element;
            this.showBackButton = showBackButton;
            // No transition time is used for these screens.
            TransitionSeconds = 0;
        }

		public override void Start ()
		{
			base.Start ();

            if (showBackButton)
            {
                KungFuGame.Instance.ShowBackButton();
            }

			// The layout is updated before the element becomes visible, and a full layout update
			// is also requested afterwards.
			element.UpdateContentLayout();
			KungFuGame.Instance.OutlineBox.Visible = true;
			PixGame.InputManager.RepeatDelay = 0;
			KungFuGame.Instance.FadeIn(fadeSeconds);
			element.Visible = true;
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

        /// <summary>
        /// The outline box is hidden while a transition is under way, and Start shows it again.
        /// </summary>
        public override void BeginTransition()
        {
            base.BeginTransition();
            KungFuGame.Instance.OutlineBox.Visible = false;
        }

		public override void Stop ()
		{
			base.Stop ();

            if (showBackButton)
            {
                KungFuGame.Instance.HideBackButton();
            }

			element.Visible = false;
		}

        /// <summary>
        /// During a transition the layout is refreshed on every call, whatever the percentage.
        /// </summary>
        public override bool UpdateTransition(float transitionPercent)
        {
            element.UpdateContentLayout();
            return true;
        }

    }
}
