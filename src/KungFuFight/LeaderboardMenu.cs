/*
 * Shows Infinite Fortress leaderboards per difficulty. Each option loads its board into the shared
 * LeaderboardDisplay and then pushes the Leaderboard state, while Back replaces the state with
 * MainMenu.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class LeaderboardMenu : GameMenu
    {
        private static void OnShowNormalLeader()
        {
            // The board is loaded before the push, so the Leaderboard state opens on the board
            // just chosen.
            KungFuGame.Instance.LeaderboardDisplay.LoadLeaderboard("InfiniteFortressNormal", false);
            PixGame.Instance.PushGameState("Leaderboard");
        }

        private static void OnShowHardLeader()
        {
            KungFuGame.Instance.LeaderboardDisplay.LoadLeaderboard("InfiniteFortressHard", false);
            PixGame.Instance.PushGameState("Leaderboard");
        }

        private static void OnShowBrutalLeader()
        {
            KungFuGame.Instance.LeaderboardDisplay.LoadLeaderboard("InfiniteFortressBrutal", false);
            PixGame.Instance.PushGameState("Leaderboard");
        }

        private static void OnBackSelected()
        {
            PixGame.Instance.SetGameState("MainMenu");
        }
    }
}
