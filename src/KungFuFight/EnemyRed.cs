using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Stands and throws a Shuriken, high or low at random, every 1.3 s while the hero is in
    /// range. A high one is slid under (or jumped: "HighJump", counted by Shuriken), a low one
    /// jumped. Unarmed up close.
    /// </summary>
    public class EnemyRed : Enemy
    {
        private static BoolBucket highLow = new BoolBucket(PixGameBase.Random);

        public static PixObjectPool<EnemyRed> Pool = new PixObjectPool<EnemyRed>(5);

        public EnemyRed() : base("EnemyRed", 12)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("ThrowLow", new int[] { 1 });
            Animation.AddSequence("ThrowHigh", new int[] { 2 });
            Animation.AddSequence("Die", new int[] { 3 });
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

            if (ReadyToThrow(secondsElapsed, 1.3f))
                Throw(Shuriken.Pool.ObtainObject(), highLow.Choose());
        }
    }
}
