using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Kitchen chef who lobs a SakeThrown every 1.6 s while the hero is in range. The bottle arcs
    /// from hand height and shatters on the floor; a hero who attacks it breaks it harmlessly.
    /// </summary>
    public class EnemyChefSake : Enemy
    {
        public static PixObjectPool<EnemyChefSake> Pool = new PixObjectPool<EnemyChefSake>(3);

        public EnemyChefSake() : base("EnemyChefSake", 12)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("ThrowHigh", new int[] { 1 });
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

            // Always high: a low bottle (bottom on the floor line) would shatter the moment it
            // is thrown. The lob lands about 45 art pixels out, so he waits until the hero is
            // within 110 (from farther it would shatter before reaching him).
            if (ReadyToThrow(secondsElapsed, 1.6f, 110))
                Throw(SakeThrown.Pool.ObtainObject(), true);
        }
    }
}
