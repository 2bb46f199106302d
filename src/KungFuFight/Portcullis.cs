/*
 * Controls a gate obstacle that runs a scripted cutscene when the player reaches it. The first
 * step stops and disables the player. The next starts rain and creates the portcullis popup, whose
 * callback starts the button-mash raising. The step after that waits until mash progress exceeds
 * 1. The last steps slide the player under the gate, then remove the gate and restore control.
 * Update moves the gate to match the mash progress while it is raising, and otherwise stops a
 * falling gate at its closed height.
 */
using System;
using System.Linq;
using PixelEngine;

namespace KungFuFight
{
    public class Portcullis : Obstacle
    {
        private bool triggered = false;
        private bool raising = false;
        private ScriptedSequence sequence;
        private PortcullisUI portcullisUI;
        private ButtonMashProgress buttonMash;

        /// <summary>
        /// One shared instance is created when the type is initialized, and the sequence lambdas
        /// capture this instance.
        /// </summary>
        public static Portcullis Instance = new Portcullis();

        public Portcullis()
        {
            Image = PixGame.Instance.GetImage("Portcullis");
            Depth = 0.65f;
            buttonMash = new ButtonMashProgress();
            sequence = new ScriptedSequence
            {
                Steps = new[] {
                    new SequenceStep{StepLengthSeconds = 1, StartAction = ()=>{
                        KungFuGame.Instance.Player.DX = 0;
                        KungFuGame.Instance.Player.Animation.PlaySequence("ReachOut");
                        KungFuGame.Instance.Player.Enabled = false;
                    }},
                    new SequenceStep{StepLengthSeconds = 3, StartAction = ()=>{
                        // Rebuilding the popup runs ShowButtonMash when the popup calls back, and
                        // that sets raising to true.
                        portcullisUI = new PortcullisUI(()=>{
                            ShowButtonMash();
                        });
                        KungFuGame.Instance.Player.Animation.PlaySequence("Stand");
                        KungFuGame.Instance.StartRain();
                        KungFuGame.Instance.ChangeRainStrength(1, 300);
                    }},
                    new SequenceStep{StartAction = ()=>{
                        KungFuGame.Instance.ShowPopup(portcullisUI);
                        KungFuGame.Instance.Player.SpeechBubble.SpeechText.Append("I must go on!");
                    }, FinishCheck= (stepSeconds) =>{
                            // The cutscene stays on this step until mash progress is above 1.
                            // ShowButtonMash resets progress to 0, so the player has to mash
                            // through the full range.
                            return buttonMash.Progress > 1;
                    }},
                    new SequenceStep{StepLengthSeconds = 1, StartAction = ()=>{
                        KungFuGame.Instance.Player.SpeechBubble.SpeechText.Clear();
                        KungFuGame.Instance.ClosePopup(buttonMash);
                        // Giving the player a non-zero DX here also stops the Update code that
                        // switches between ReachOut and ReachOutHigh, because that code runs only
                        // while DX is 0.
                        KungFuGame.Instance.Player.DX = PixGame.PixelScale * 90;
                        KungFuGame.Instance.Player.Animation.PlaySequence("Slide");
                    }},
                    new SequenceStep{StartAction = ()=>{
                        PixGame.Instance.RemoveObject(this);
                        KungFuGame.Instance.Player.Enabled = true;
                        KungFuGame.Instance.Player.StartRunning();
                        KungFuGame.Instance.EnableMidPoint();
                        // In trial mode the game is paused and the upsell state is pushed as soon
                        // as the player gets past the gate.
                        if (PixGame.Instance.IsTrialMode)
                        {
                            PixGame.Instance.PauseGame();
                            PixGame.Instance.PushGameState("PurchaseUpsell", false);
                        }
                    }}
                }
            };
        }

        public void ShowButtonMash()
        {
            raising = true;
            buttonMash.Progress = 0;
            KungFuGame.Instance.ShowPopup(buttonMash);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Each time the gate is added it resets all cutscene state and starts partly raised,
            // 60% of its height above the closed line at 57 scaled pixels.
            Y = 57 * PixGame.PixelScale - Height * 0.6f;
            triggered = false;
            raising = false;
            buttonMash.Progress = 0;
            DY = 0;
        }

        public void Lower()
        {
            // Lower only sets a vertical speed; the Update code at the bottom stops the gate once
            // Y reaches the closed line.
            DY = 48;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!triggered)
            {
                // The trigger fires once, when the player is within 4 scaled pixels of the gate's
                // X. After that every frame advances the sequence instead.
                if (Math.Abs(X - KungFuGame.Instance.Player.X) < PixGame.PixelScale * 4)
                {
                    triggered = true;
                    sequence.Start();
                }
            }
            else
            {
                sequence.Update(secondsElapsed);
            }

            if (raising)
            {
                // While raising, the gate's height tracks progress linearly: progress 0 gives the
                // closed line, and progress 0.5 lifts it by 15% of its height.
                Y = 57 * PixGame.PixelScale - (Height * 0.3f * buttonMash.Progress);

                if (KungFuGame.Instance.Player.DX == 0)
                {
                    if (buttonMash.Progress < 0.5f)
                    {
                        KungFuGame.Instance.Player.Animation.PlaySequence("ReachOut");
                    }
                    else
                    {
                        KungFuGame.Instance.Player.Animation.PlaySequence("ReachOutHigh");
                    }
                }
            }
            else
            {
                // When the gate is not raising, any downward movement stops exactly at the closed
                // line, and Y is snapped to it to cancel any overshoot.
                if (Y >= 57 * PixGame.PixelScale)
                {
                    DY = 0;
                    Y = 57 * PixGame.PixelScale;
                }
            }
        }
    }
}
