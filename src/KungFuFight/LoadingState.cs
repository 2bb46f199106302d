/*
 * Startup loading state. Start initialises the leaderboard interface if one exists. Update then
 * polls storage every frame, and once it resolves it reads the save data, plays a gong and
 * switches to MainMenu.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class LoadingState : PixGameState
    {
		public override void Start ()
		{
			base.Start ();
            // A leaderboard interface is optional, so none is required.
            if (AppStore.LeaderboardInterface != null)
            {
                AppStore.LeaderboardInterface.Initialize();
            }
        }

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);

            // Until storage resolves, this state stays here.
            if (PixGame.Instance.StorageIsResolved)
            {
                KungFuGame.Instance.ReadSaveData();
                PixGame.Instance.PlaySound("Gong");
                PixGame.Instance.SetGameState("MainMenu");
            }
		}
	}
}
