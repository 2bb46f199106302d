/*
 * Mode selection menu. It sets the shared Room.IsInfinite flag, which DifficultyMenu.StoryMode
 * later reads, then moves to DifficultyMenu. Trial versions are refused Infinite Fortress with a
 * popup.
 */
using PixelEngine;


namespace KungFuFight
{
    public class ModeMenu : GameMenu
    {
        private static void OnStoryModeSelected()
        {
            Room.IsInfinite = false;
            PixGame.Instance.SetGameState("DifficultyMenu");
        }

        private static void OnInfiniteFortressSelected()
        {
            // When refused, the flag is left unchanged and the state does not switch.
            if (PixGame.Instance.IsTrialMode)
            {
                KungFuGame.Instance.ShowPopup("Infinite Fortress is not\navailable in the free version.", "Continue", "ContinueOrBack", null);
            }
            else
            {
                Room.IsInfinite = true;
                PixGame.Instance.SetGameState("DifficultyMenu");
            }
        }

        private static void OnBackSelected()
        {
            PixGame.Instance.SetGameState("MainMenu");
        }
    }
}
