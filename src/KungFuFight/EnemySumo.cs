using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A big, unarmed sumo who stands his ground and falls with a flop. He does not count for
    /// "Pacifist".
    /// </summary>
    public class EnemySumo : Enemy
    {
        public static PixObjectPool<EnemySumo> Pool = new PixObjectPool<EnemySumo>(4);

        public EnemySumo() : base("EnemySumo", 16)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("Die", new int[] { 1 });
            GenerateCollisionMaskFromAnimation();
        }

        protected override bool CountsForPacifist { get { return false; } }

        protected override string DeathSound { get { return "Flop"; } }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
    }
}
