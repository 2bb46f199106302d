using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A gray enemy (same sheet) that waits until the hero is 130 art pixels away, then runs at
    /// him, closing much faster than the walker.
    /// </summary>
    public class EnemyGrayRunner : Enemy
    {
        public static PixObjectPool<EnemyGrayRunner> Pool = new PixObjectPool<EnemyGrayRunner>(5);

        private bool running = false;

        public EnemyGrayRunner() : base("EnemyGray", 12)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("Run", new int[] { 1, 2 }, 12, true);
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
            running = false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!running && Fighting && PlayerDistance < 130 * PixGame.PixelScale)
            {
                running = true;
                DX = -50 * PixGame.PixelScale;
                Animation.PlaySequence("Run");
            }
        }
    }
}
