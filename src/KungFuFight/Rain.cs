/*
 * Runs rain weather. It drives a RainParticleSystem, a looping "Rain" sound and a black backdrop
 * whose opacity follows the strength, and it adds lightning flashes and delayed thunder while the
 * strength is above 0.5. Start has to be called before SetStrength or ChangeStrength, because
 * SetStrength sets the volume on the sound that Start creates. ChangeStrength blends linearly over
 * a number of Update frames. The backdrop is added and removed together with this object, and a
 * running rain is stopped on removal.
 */
using System;
using System.Linq;
using PixelEngine;

namespace KungFuFight
{
    public class Rain : PixObject
    {
        /// <summary>
        /// These are the centre and spread passed to RandomBracket for the wait until the next
        /// lightning sequence.
        /// </summary>
        private float lightningInterval = 6;
        private float lightningDelta = 4;
        /// <summary>
        /// After each flash there is a 2-in-3 chance of another flash soon, which builds a
        /// flickering burst.
        /// </summary>
        private RandomBucket<bool> flareAgainBucket = new RandomBucket<bool>(PixGameBase.Random).Add(true, 2).Add(false, 1);
        public Rain()
        {
            rainParticles = new RainParticleSystem();
            // The backdrop's colour alpha sets how dark the scene becomes.
            darkness = new PixBackdrop(PixImageGen.CreateSinglePixelImage(PixColor.Black));
            darkness.Depth = 0.02f;
        }

        private void SetNextLightning()
        {
            nextLightning = PixGameBase.Random.RandomBracket(lightningInterval, lightningDelta);
        }

        private PixSoundInstance rainSound;
        private RainParticleSystem rainParticles;

        private const float DarknessAmount = 0.4f;

        public bool Running { get { return running;  } }
        private bool running = false;
        public void Start(float strength)
        {
            this.strength = strength;
            // This covers every X from 0 up, so no drop is ever filtered out.
            Start(strength, 0, int.MaxValue);
        }

        public void Start(float strength, int minX, int maxX)
        {
            rainParticles.MinX = minX;
            rainParticles.MaxX = maxX;
            rainSound = PixGame.Instance.StartSound("Rain", true);
            SetStrength(strength);
            // Clearing any pending thunder and flare stops a stale flash or rumble from an earlier
            // run.
            nextThunder = 0;
            lightningFlare = 0;
            SetNextLightning();
            running = true;
        }

        private float strength;
        private float previousStrength;
        private float newStrength;
        private int framesSoFar;
        private int transitionFrames;

        /// <summary>
        /// With frames 0 the change is immediate. Otherwise Update steps once per frame; from 1 to
        /// 0 over 4 frames the strength goes 0.75, 0.5, 0.25, 0.
        /// </summary>
        public void ChangeStrength(float newStrength, int frames)
        {
            this.newStrength = newStrength;
            transitionFrames = frames;

            if (frames == 0)
            {
                SetStrength(newStrength);
            }
            else
            {
                // The current strength is captured as the starting point of the blend.
                previousStrength = strength;
                framesSoFar = 0;
            }
        }

        public void SetStrength(float strength)
        {
            this.strength = strength;
            rainSound.SetVolume(strength);
            rainParticles.DropsPerFrame = strength * 5;
            // Strength 1 gives a backdrop alpha of 0.4, and strength 0 gives none.
            darkness.Color = new PixColor(0, 0, 0, strength * DarknessAmount);
        }

        public void Stop()
        {
            // rainSound is null if Start was never called, so only then is the volume and particle
            // reset skipped.
            if (rainSound != null)
            {
                SetStrength(0);
                rainSound.Stop();
                rainParticles.Clear();
            }
            rainSound = null;
            darkness.Color = new PixColor(0, 0, 0, strength * DarknessAmount);
            running = false;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            PixGame.Instance.AddObject(darkness);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            PixGame.Instance.RemoveObject(darkness);
            // Stop runs only while the rain is running, so removing an idle Rain touches no sound.
            if(running)
                Stop();
        }

        private PixBackdrop darkness;

        private float nextLightning;
        private float nextThunder;
        private float lightningFlare;
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // A flash starts at 1 and fades back to full darkness over one second.
            if (lightningFlare > 0)
            {
                lightningFlare -= secondsElapsed;
                if (lightningFlare < 0)
                    lightningFlare = 0;
            }
            // The flare is subtracted from the strength before scaling. At strength 0.8, a flare
            // of 1 gives alpha 0, so the scene is fully lit; a flare of 0.5 gives 0.3 * 0.4 =
            // 0.12.
            darkness.Color = new PixColor(0, 0, 0, Math.Max((strength - lightningFlare) * DarknessAmount, 0));

            if (nextThunder > 0)
            {
                nextThunder -= secondsElapsed;
                if (nextThunder < 0)
                {
                    PixGame.Instance.PlaySound("Thunder");
                    nextThunder = 0;
                }
            }


            if (strength > 0.5f)
            {

                nextLightning -= secondsElapsed;
                // When the countdown runs out, the flash starts at full brightness.
                if (nextLightning < 0)
                {
                    lightningFlare = 1;
                    if (flareAgainBucket.Choose())
                    {
                        // A follow-up flash comes within a fraction of a second.
                        nextLightning = PixGameBase.Random.Next() * 0.2f;
                    }
                    else
                    {
                        // Thunder is scheduled only after the last flash of a burst, between 0.5
                        // and 1.5 seconds later, and then the next burst is timed.
                        nextThunder = 0.5f + PixGameBase.Random.Next();
                        SetNextLightning();
                    }
                }
            }

            // The blend advances one step per frame whatever secondsElapsed is, so its length in
            // seconds depends on the frame rate.
            if (framesSoFar < transitionFrames)
            {
                framesSoFar += 1;
                SetStrength(PixUtil.Lerp(previousStrength, newStrength,  (float) framesSoFar / transitionFrames));
            }
            rainParticles.Update(secondsElapsed);
        }

        public override void Draw()
        {
            base.Draw();
            rainParticles.Draw();
        }


    }

}
