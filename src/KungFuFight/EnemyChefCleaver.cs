using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Kitchen chef who throws a spinning Cleaver, high or low at random, every 1.4 s while the
    /// hero is in range.
    /// </summary>
    public class EnemyChefCleaver : Enemy
    {
        private static BoolBucket highLow = new BoolBucket(PixGameBase.Random);

        public static PixObjectPool<EnemyChefCleaver> Pool = new PixObjectPool<EnemyChefCleaver>(3);

        public EnemyChefCleaver() : base("EnemyChefCleaver", 12)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("ThrowHigh", new int[] { 1 });
            Animation.AddSequence("ThrowLow", new int[] { 1 });
            Animation.AddSequence("Die", new int[] { 2 });
            GenerateCollisionMaskFromAnimation();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (ReadyToThrow(secondsElapsed, 1.4f))
                Throw(Cleaver.Pool.ObtainObject(), highLow.Choose());
        }
    }
}
