/*
 * A pooled firebomb in the "Weapon" group that starts moving up and to the left. It bounces off
 * the floor, losing half its vertical speed and 8 percent of its horizontal speed on each bounce,
 * and trails random sparks while a looping "Sparkler" sound plays. Once it is within 20 scaled
 * pixels of the player it explodes: the sound stops, the camera shakes, the controller vibrates
 * and 40 sparks burst out. After that it is no longer drawn but keeps moving until it passes the
 * camera's left edge, when it is removed and goes back to Pool.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class Firebomb : PixEntity
    {
        public static PixObjectPool<Firebomb> Pool = new PixObjectPool<Firebomb>(5);

        /// <summary>
        /// Yellow, red and orange are picked with equal weight for both the trail and the burst.
        /// </summary>
        private static RandomBucket<PixColor> colors = new RandomBucket<PixColor>(PixGameBase.Random).Add(new PixColor(255, 255, 0, 255), 1).Add(new PixColor(255, 0, 0, 255), 1).Add(new PixColor(255, 100, 0, 255), 1);


        /// <summary>
        /// Kept so the looping sound can be stopped, either at the explosion or at removal; it is
        /// null once stopped.
        /// </summary>
        private PixSoundInstance soundInstance;

        public Firebomb()
        {
            Image = PixGame.Instance.GetImage("Firebomb");
            SetCollisionGroup("Weapon");
            GenerateCollisionMaskFromImage();
        }

        private bool exploded = false;
        public override void Initialize()
        {
            base.Initialize();
            DX = -60 * PixGame.PixelScale;
            DY = -60 * PixGame.PixelScale;
            Gravity = 360 * PixGame.PixelScale;
            // Clearing exploded lets a reused bomb burn, draw and explode again.
            exploded = false;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            soundInstance = PixGame.Instance.StartSound("Sparkler", true);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // The explosion may already have stopped and cleared the sound, so only a live one is
            // stopped here.
            if (soundInstance != null)
            {
                soundInstance.Stop();
                soundInstance = null;
            }
            Pool.ReleaseObject(this);
        }

       

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if(Y > KungFuGame.FloorOffset - Height)
            {
                Y = KungFuGame.FloorOffset - Height;
                DY = -DY * 0.5f;
                DX *= 0.92f;
            }

            if (!exploded)
            {
                // The trail emits on a random share of frames rather than every frame.
                if (PixGameBase.Random.Next() < 0.4f)
                {
                    KungFuGame.Instance.PixelParticlSystem.Emit(
                        "Pixel",
                        X + 2, Y + 1,
                        0.3f,
                        colors.Choose()
                       );
                }

                // Because exploded is set below, this check and the burst happen at most once per
                // use.
                if (this.GetDistance(KungFuGame.Instance.Player) < PixGame.PixelScale * 20)
                {
                    soundInstance.Stop();
                    soundInstance = null;
                    PixGame.Instance.PlaySound("Explode");
                    KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 2, PixGame.PixelScale * 2, 0.5f);
                    PixGameBase.InputManager.AddVibration(0.25f, 0.25f, 0.5f);
                    for (int i = 0; i < 40; i++)
                    {
                        KungFuGame.Instance.PixelParticlSystem.Emit(
                            "Spark",
                            X + Width / 2, Y + Height / 2,
                            0.3f,
                            colors.Choose()
                           );
                    }
                    exploded = true;
                }
            }


            if(X < PixGame.Instance.CameraX - Width)
                PixGame.Instance.RemoveObject(this);
        }

        public override void Draw()
        {
            // An exploded bomb stays in the game, still updating, until it leaves the screen; only
            // its drawing is suppressed.
            if (!exploded)
                base.Draw();
        }

    }
}
