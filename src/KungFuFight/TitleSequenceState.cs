using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// The story's opening scene at the start of the village: a shuriken fells the old man, who
    /// hands the peasant his headband, and the hero sets off. A tap or Continue skips it. The run
    /// starts where the scene ends.
    /// </summary>
    public class TitleSequenceState : PixGameState
    {
        private ScriptedSequence sequence;
        private float seconds;
        private bool done;

        public TitleSequenceState()
        {
            sequence = new ScriptedSequence
            {
                Steps = new SequenceStep[]
                {
                    new SequenceStep { StepLengthSeconds = 3, StartAction = delegate {
                        OldMan.Instance.SpeechBubble.PlayText("The Warlord has\ntaken the girl!", 3);
                    }},
                    // The shuriken needs about 2.6 seconds to cross to the old man, whose own
                    // update fells him when it hits.
                    new SequenceStep { StepLengthSeconds = 3, StartAction = delegate {
                        Shuriken shuriken = Shuriken.Pool.ObtainObject();
                        shuriken.High = false;
                        shuriken.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;
                        PixGame.Instance.AddObject(shuriken);
                    }},
                    new SequenceStep { StepLengthSeconds = 1, StartAction = delegate {
                        OldMan.Instance.Animation.PlaySequence("SitUp");
                        KungFuGame.Instance.Player.SpeechBubble.PlayText("Master!", 1.5f);
                    }},
                    // Two seconds at walking speed end one sprite width short of the old man.
                    new SequenceStep { StepLengthSeconds = 2, StartAction = delegate {
                        KungFuGame.Instance.Player.DX = Player.WalkSpeed;
                        KungFuGame.Instance.Player.Animation.PlaySequence("PeasantWalk");
                    }},
                    new SequenceStep { StepLengthSeconds = 3, StartAction = delegate {
                        KungFuGame.Instance.Player.DX = 0;
                        KungFuGame.Instance.Player.Animation.PlaySequence("PeasantStand");
                        OldMan.Instance.Animation.PlaySequence("HandHeadband");
                        OldMan.Instance.SpeechBubble.PlayText("Take my headband.\nIt will give you strength.", 3);
                    }},
                    new SequenceStep { StepLengthSeconds = 1, StartAction = delegate {
                        KungFuGame.Instance.Player.Animation.PlaySequence("GrabHeadband");
                    }},
                    new SequenceStep { StepLengthSeconds = 2, StartAction = delegate {
                        KungFuGame.Instance.Player.Animation.PlaySequence("WearHeadband");
                        KungFuGame.Instance.Player.SpeechBubble.PlayText("I will save her!", 2);
                    }},
                    new SequenceStep { StartAction = Finish },
                }
            };
        }

        public override void Start()
        {
            base.Start();
            KungFuGame game = KungFuGame.Instance;
            PixGame.InputManager.RepeatDelay = 0;
            game.GamerDisplay.Visible = false;
            game.OutlineBox.Visible = false;

            // The run is set up now (player placed, camera at the start) and started at the end.
            Room.ResetRooms();
            game.ResetGame(false);
            game.SkyBackdrop.SetScreenRectangle(new Rectangle(0, -KungFuGame.BaseCameraY, game.ScreenWidth, PixGame.PixelScale * 56));
            game.CameraFollowsPlayer = true;

            Player player = game.Player;
            player.Enabled = false;
            player.Animation.PlaySequence("PeasantStand");

            OldMan oldMan = OldMan.Instance;
            oldMan.X = player.X + PixGame.PixelScale * 60;
            oldMan.Depth = 0.65f;
            oldMan.Animation.PlaySequence("Stand");
            oldMan.SpeechBubble.SpeechText.Clear();
            game.AddObject(oldMan);

            // The peasant plods on ahead: the first thing the hero has to get past.
            PeasantYoke peasant = PeasantYoke.Pool.ObtainObject();
            peasant.X = player.X + PixGame.PixelScale * 150;
            game.AddObject(peasant);

            game.FadeIn(0.5f);
            seconds = 0;
            done = false;
            sequence.Start();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            seconds += secondsElapsed;
            sequence.Update(secondsElapsed);

            // The press that chose New Game must not skip the scene as well.
            if (!done && seconds > 0.5f && (PixGame.InputManager.WasClicked("Interrupt") || PixGame.InputManager.WasClicked("Continue")))
            {
                OldMan.Instance.SpeechBubble.SpeechText.Clear();
                OldMan.Instance.Animation.PlaySequence("HandHeadband");
                Finish();
            }
        }

        /// <summary>
        /// The run goes on from here: "InGame" first, so a first game's How To Play is pushed
        /// over it.
        /// </summary>
        private void Finish()
        {
            if (done)
                return;
            done = true;
            PixGame.InputManager.ClearPressed();
            PixGame.Instance.SetGameState("InGame");
            KungFuGame.Instance.StartGame();
        }
    }
}
