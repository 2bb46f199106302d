/*
 * Plays the animated title logo. The constructor lays out three stacked word images and builds a
 * timed ScriptedSequence. In that sequence each word implodes from particles with a sound and a
 * camera shake, then shows as a solid drawable. Start adds everything to the scene and starts the
 * sequence, and Update advances it. The last step, or the Interrupt input at any time, switches to
 * PressStart.
 */
using PixelEngine;
using Microsoft.Xna.Framework;


namespace KungFuFight
{
    public class KungFuLogoState : PixGameState
    {
        /// <summary>
        /// The three words are hidden in Start and shown only by later sequence steps, once their
        /// particles have finished.
        /// </summary>
        private PixDrawable kungDrawable;
        private PixDrawable fuDrawable;
        private PixDrawable fightDrawable;
        /// <summary>
        /// The step delegates capture the drawables, images and masks built in the constructor.
        /// </summary>
        private ScriptedSequence sequence;

        /// <summary>
        /// One particle system is shared by all three words, and Implode clears it before each
        /// word.
        /// </summary>
        private LogoParticleSystem logoParticleSystem;

        public KungFuLogoState()
        {
            int scale = PixGame.PixelScale;

            PixImage kungImage = PixGame.Instance.GetImage("Kung");
            PixImage fuImage = PixGame.Instance.GetImage("Fu");
            PixImage fightImage = PixGame.Instance.GetImage("Fight");

            // The stack is centred on the summed scaled heights, and the widest spacing is set by
            // the Fight word. For example, with scale 3, a 1280x720 screen, a Fight width of 100
            // and heights 30, 30 and 40: height is 300, leftX is (1280-300)/2 = 490 and topY is
            // (720-300)/2 = 210.
            float height = (kungImage.Height + fuImage.Height + fightImage.Height) * scale;
            float leftX = (PixGame.Instance.ScreenWidth - (fightImage.Width * scale)) / 2;
            float topY = (PixGame.Instance.ScreenHeight - height) / 2;

            kungDrawable = new PixDrawable
            {
                Image = kungImage,
                Scale = scale,
                X = leftX,
                Y = topY,
                Depth = 0.75f
            };
            // Each mask is passed to EmitParticles when its word implodes.
            PixMask kungMask = new PixMask(kungImage);

            // Fu starts at 80% of Kung's scaled height, so the two words overlap by a fifth of
            // Kung. In the example, Fu's Y is 210 + 72 = 282.
            topY += kungImage.Height * scale * 0.8f;

            // Fu is shifted right by 30% of its own scaled width, and its depth differs from the
            // other two words.
            fuDrawable = new PixDrawable
            {
                Image = fuImage,
                Scale = scale,
                X = leftX + fuImage.Width * scale * 0.3f,
                Y = topY,
                Depth = 0.74f
            };
            PixMask fuMask = new PixMask(fuImage);

            // Fight sits directly below Fu with no overlap. In the example, its Y is 282 + 90 =
            // 372.
            topY += fuImage.Height * scale;

            fightDrawable = new PixDrawable
            {
                Image = fightImage,
                Scale = scale,
                X = leftX,
                Y = topY,
                Depth = 0.75f
            };
            PixMask fightMask = new PixMask(fightImage);

            logoParticleSystem = new LogoParticleSystem(scale);
            logoParticleSystem.DrawShadows = false;

            // Each word runs implode (0.2s), sound (0.05s), then shake and hold (0.7s; 1.2s for the
            // last word). The drawable becomes visible at the start of the next word's step, after
            // its particles have settled. In total the sequence lasts 1 + 2×0.95 + 1.45 + 1 = 5.35 seconds.
            sequence = new ScriptedSequence
            {
                Steps = new SequenceStep[]
                {
                    new SequenceStep { StepLengthSeconds = 1.00f },
                    new SequenceStep { StepLengthSeconds = 0.20f, StartAction = delegate {
                        Implode("Kung", kungImage, kungMask, kungDrawable.X, kungDrawable.Y);
                    }},
                    new SequenceStep { StepLengthSeconds = 0.05f, StartAction = delegate {
                        PixGame.Instance.PlaySound("Kung");
                    }},
                    new SequenceStep { StepLengthSeconds = 0.70f, StartAction = delegate {
                        KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 1.5f, PixGame.PixelScale * 1.5f, 0.25f);
                    }},
                    new SequenceStep { StepLengthSeconds = 0.20f, StartAction = delegate {
                        kungDrawable.Visible = true;
                        Implode("Fu", fuImage, fuMask, fuDrawable.X, fuDrawable.Y);
                    }},
                    new SequenceStep { StepLengthSeconds = 0.05f, StartAction = delegate {
                        PixGame.Instance.PlaySound("Fu");
                    }},
                    new SequenceStep { StepLengthSeconds = 0.70f, StartAction = delegate {
                        KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 1.5f, PixGame.PixelScale * 1.5f, 0.25f);
                    }},
                    new SequenceStep { StepLengthSeconds = 0.20f, StartAction = delegate {
                        fuDrawable.Visible = true;
                        Implode("Fight", fightImage, fightMask, fightDrawable.X, fightDrawable.Y);
                    }},
                    new SequenceStep { StepLengthSeconds = 0.05f, StartAction = delegate {
                        PixGame.Instance.PlaySound("Fight");
                    }},
                    new SequenceStep { StepLengthSeconds = 1.20f, StartAction = delegate {
                        KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 1.5f, PixGame.PixelScale * 1.5f, 0.25f);
                    }},
                    new SequenceStep { StepLengthSeconds = 1.00f },
                    new SequenceStep { StepLengthSeconds = 0.00f, StartAction = delegate {
                        fightDrawable.Visible = true;
                        logoParticleSystem.Clear();
                        PixGame.Instance.SetGameState("PressStart");

                    }}
                }
            };
        }

        /// <summary>
        /// Starts one word's effect. It clears any earlier particles, registers a fresh implode
        /// type under the word's name, emits particles from the word's mask at its drawable
        /// position, and plays a thwack. The word's own sound follows in the next 0.05 s step.
        /// </summary>
        private void Implode(string name, PixImage image, PixMask mask, float x, float y)
        {
            logoParticleSystem.Clear();
            // The particles start at five times size and collapse over 0.25 s, slightly longer
            // than the 0.2 s implode step.
            ImplodeParticle implode = new ImplodeParticle { StartScale = 5, ImplodeSeconds = 0.25f };
            logoParticleSystem.AddParticleType(name, implode);

            // The centre is the word's middle: its drawables are drawn at PixelScale.
            implode.CenterX = x + image.Width * PixGame.PixelScale / 2;
            implode.CenterY = y + image.Height * PixGame.PixelScale / 2;

            // The position is truncated to whole pixels for emission.
            logoParticleSystem.EmitParticles(name, mask, (int)x, (int)y, false, 1f);

            PixGame.Instance.PlaySound("Thwack");
        }

        public override void Start()
        {
            base.Start();
            // Depth sorting stays suppressed while the logo runs, and Stop turns it back on.
            PixGameBase.SuppressDepthSort = true;
            kungDrawable.Visible = false;
            fuDrawable.Visible = false;
            fightDrawable.Visible = false;
            PixGame.Instance.BackgroundColor = new PixColor(0, 0, 0, 255);
            KungFuGame.Instance.FadeIn(0.5f);
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);
            PixGame.Instance.AddObject(logoParticleSystem);
            PixGame.Instance.AddObject(kungDrawable);
            PixGame.Instance.AddObject(fuDrawable);
            PixGame.Instance.AddObject(fightDrawable);
            // The sequence starts last, after every drawable it toggles is already in the scene.
            sequence.Start();
        }

        public override void Update(float secondsElapsed)
        {
			base.Update (secondsElapsed);

            sequence.Update(secondsElapsed);

            // Interrupt skips straight to PressStart. In that case the final step does not run, so
            // the Fight drawable is not set visible and the particles are not cleared here.
            if (PixGameBase.InputManager.WasClicked("Interrupt"))
            {
                PixGame.Instance.SetGameState("PressStart");
            }
        }

        public override void Stop()
        {
            base.Stop();
            PixGameBase.SuppressDepthSort = false;
        }
    }
}
