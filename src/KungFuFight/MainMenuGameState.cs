/*
 * Main menu screen. It shows a top ad banner when an ad interface exists, shows the gamer display
 * and outline box, and records MainMenu as the state to restore.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class MainMenuGameState : MenuGameState
    {
		public MainMenuGameState(UIElement element) : base(element, false)
		{
		}

		public override void Start ()
		{
			base.Start ();

            if (AppStore.AdInterface != null)
            {
                AppStore.AdInterface.ShowBanner("TopBanner");
            }

			KungFuGame.Instance.GamerDisplay.Visible = true;
			KungFuGame.Instance.OutlineBox.Visible = true;
			KungFuGame.Instance.LastRestorableState = "MainMenu";
			// The save version is stamped as 2 every time the main menu starts.
			KungFuGame.Instance.SaveData.SaveVersion = 2;
        }
    }
}
