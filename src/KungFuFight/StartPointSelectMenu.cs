/*
 * Menu for resuming or restarting a story run. It is pushed by DifficultyMenu.StoryMode after the
 * difficulty has been set, and none of its options set the difficulty again.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class StartPointSelectMenu : GameMenu
    {
        private static void OnContinueGame()
        {
            // Continuing uses the same start sequence as an infinite run, but starts from the
            // saved checkpoint.
            KungFuGame.Instance.StartAtSavedCheckpoint = true;
            PixGame.Instance.CameraY = 5000f;
            KungFuGame.Instance.SetGameState("InGame");
            KungFuGame.Instance.DoEndGame(false, true);
        }

        private static void OnNewGame()
        {
            // A new game goes through TitleSequence rather than straight to InGame.
            KungFuGame.Instance.StartAtSavedCheckpoint = false;
            PixGame.Instance.SetGameState("TitleSequence");
        }

        private static void OnCancel()
        {
            PixGame.Instance.SetGameState("DifficultyMenu");
        }

    }
}
