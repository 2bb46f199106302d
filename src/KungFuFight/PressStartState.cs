/*
 * Transitional state between the logo and loading. On its first Update it switches to Loading, and
 * on exit it clears the scene apart from the sky backdrop.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class PressStartState : UIGameState
    {
		public PressStartState(UIElement element) : base(element, false)
        {
			// With a zero fade, the screen appears at once.
			fadeSeconds = 0;
        }

		public override void Start ()
		{
			base.Start ();
			KungFuGame.Instance.OutlineBox.Visible = false;
        }

		public override void Stop()
		{
			base.Stop();
			// This drops the logo drawables and particles added by the logo state. The backdrop is
			// then added back as the only object.
			PixGame.Instance.RemoveAllObjects();
			PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);
        }

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);

			PixGame.Instance.SetGameState("Loading");
		}
    }
}
