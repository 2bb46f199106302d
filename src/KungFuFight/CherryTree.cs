/*
 * Pooled cherry tree that decides on each Initialize whether it stands in the foreground or the
 * background layer, then sheds petals from fixed points on its image while it is on screen. The
 * IsForeground setter owns both Y and Depth. Update passes the chosen layer on to the particle
 * system, so petals match the tree's layer. Once scrolled past, the tree removes itself and goes
 * back to Pool.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class CherryTree : PixEntity
    {
        private bool isForeground;
        public bool IsForeground
        {
            get
            {
                return this.isForeground;
            }
            // Reads Image.Height, so Image must already be set, as the constructor does.
            // Foreground trees drop 11 scaled pixels below the floor line and take Depth 0.25;
            // background trees rise 6 and take 0.75.
            set
            {
                this.isForeground = value;
                if (this.isForeground)
                {
                    this.Y = KungFuGame.FloorOffset - this.Image.Height + PixGame.PixelScale * 11;
                    Depth = 0.25f;
                }
                else
                {
                    this.Y = KungFuGame.FloorOffset - this.Image.Height - PixGame.PixelScale * 6;
                    Depth = 0.75f;
                }
            }
        }

        /// <summary>
        /// Weights 1 to 2 favour background trees over foreground ones.
        /// </summary>
        private static RandomBucket<bool> foregroundBucket = new RandomBucket<bool>(KungFuGame.WorldRandom)
            .Add(true, 1)
            .Add(false, 2);

        public static PixObjectPool<CherryTree> Pool = new PixObjectPool<CherryTree>(5);

        /// <summary>
        /// Petal spawn points in unscaled image pixels from the tree's top-left corner; Update
        /// multiplies them by PixelScale, and flowerBucket's choices must stay valid indices into
        /// this array.
        /// </summary>
        private static Vector2[] flowerOffsets = {new Vector2(2f, 7f),
            new Vector2(9f, 10f),
            new Vector2(12f, 2f),
            new Vector2(4f, 3f)};
        private static RandomBucket<int> flowerBucket = new RandomBucket<int>(KungFuGame.WorldRandom)
            .Add(0, 2)
            .Add(1, 2)
            .Add(2, 2)
            .Add(3, 2);

        public CherryTree()
        {
            this.Image = PixGame.Instance.GetImage("CherryBlossom");

            // Gravity stays at zero so nothing moves the tree off the Y its IsForeground setter
            // picks.
            this.Gravity = 0f;
        }

        public override void Initialize()
        {
            base.Initialize();

            this.IsForeground = foregroundBucket.Choose();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Emits at most one petal a frame. With offset (9, 10) and PixelScale 2, the petal
            // starts 18 pixels right of and 20 below X, Y, at a Depth 0.001 below the tree's own.
            if (PixGame.Random.Next() < 0.02f)
            {
                Vector2 flowerOff = flowerOffsets[flowerBucket.Choose()];

                KungFuGame.Instance.PixelParticlSystem.Emit(this.isForeground ? "PetalForeground" : "PetalBackground",
                    this.X + flowerOff.X * PixGame.PixelScale,
                    this.Y + flowerOff.Y * PixGame.PixelScale,
                    Depth - 0.001f,
                    new PixColor(224,169,192));
            }

            if (this.X < PixGame.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
