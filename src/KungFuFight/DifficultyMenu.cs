/*
 * Runs the difficulty menu. Normal, Hard and Brutal each call StoryMode with their mode, and Back
 * switches to ModeMenu. StoryMode reads the shared Room.IsInfinite flag, which ModeMenu sets
 * before switching here. That flag decides whether an infinite run starts at once or a story run
 * starts or resumes.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class DifficultyMenu : GameMenu
    {
        private static void StoryMode(EDifficultyMode mode)
        {
            // Hard and Brutal stay locked until the NormalComplete trophy is awarded, but Normal
            // is never blocked. When locked, only the popup is shown and no difficulty or state is
            // set.
            if ((mode == EDifficultyMode.Brutal || mode == EDifficultyMode.Hard) && !KungFuGame.Instance.Trophies["NormalComplete"].Awarded)
            {
                KungFuGame.Instance.ShowPopup("You must first complete\nStory Mode on Normal.", "Continue", "ContinueOrBack", null);
            }
            else
            {
                // Infinite runs never offer a checkpoint choice and always start fresh.
                if (Room.IsInfinite)
                {
                    KungFuGame.Instance.StartAtSavedCheckpoint = false;
                    KungFuGame.Instance.SetDifficultyMode(mode);
                    // This start sequence matches OnContinueGame in StartPointSelectMenu, except
                    // that StartAtSavedCheckpoint was cleared above.
                    PixGame.Instance.CameraY = 5000f;
                    KungFuGame.Instance.SetGameState("InGame");
                    KungFuGame.Instance.DoEndGame(false, true);
                    KungFuGame.Instance.LastRestorableState = "InfiniteFortress";
                }
                else
                {
                    // The save arrays are indexed by the enum value. A checkpoint position above
                    // zero or an enabled midpoint sends the player to StartPointSelectMenu. The
                    // difficulty is set first because that menu's handlers start play without
                    // setting it.
                    if (KungFuGame.Instance.SaveData.CheckPointPosition[(int)mode] > 0f || KungFuGame.Instance.SaveData.MidPointEnabled[(int)mode])
                    {
                        KungFuGame.Instance.SetDifficultyMode(mode);
                        PixGame.Instance.PushGameState("StartPointSelectMenu");
                    }
                    else
                    {
                        KungFuGame.Instance.StartAtSavedCheckpoint = false;
                        KungFuGame.Instance.StoryMode(mode);
                    }
                    // This is recorded on both paths, even when the start-point menu is only
                    // pushed.
                    KungFuGame.Instance.LastRestorableState = "StoryMode";
                }
            }
        }

        private static void OnNormalSelected()
        {
            StoryMode(EDifficultyMode.Normal);
        }

        private static void OnHardSelected()
        {
            StoryMode(EDifficultyMode.Hard);
        }

        private static void OnBrutalSelected()
        {
            StoryMode(EDifficultyMode.Brutal);
        }

        private static void OnBackSelected()
        {
            PixGame.Instance.SetGameState("ModeMenu");
        }
    }
}
