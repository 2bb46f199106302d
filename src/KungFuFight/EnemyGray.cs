/*
 * Pooled unarmed foot soldier that walks left toward the hero at a constant speed and has no
 * attack of its own; removal hands it back to the pool, and Initialize restarts its walk on each
 * reuse.
 */
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// The easiest enemy: walks slowly toward the hero, unarmed.
    /// </summary>
    public class EnemyGray : Enemy
    {
        public static PixObjectPool<EnemyGray> Pool = new PixObjectPool<EnemyGray>(5);

        public EnemyGray() : base("EnemyGray", 12)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("Walk", new int[] { 1, 2 }, 6, true);
            Animation.AddSequence("Die", new int[] { 3 });
            GenerateCollisionMaskFromAnimation();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize, which zeroes DX and plays "Stand".
            DX = -12 * PixGame.PixelScale;
            Animation.PlaySequence("Walk");
        }
    }
}
