using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A big, unarmed sumo who stands his ground stomping (a thump and a small camera shake every
    /// 1.2 s while on screen) and falls with a flop. He does not count for "Pacifist".
    /// </summary>
    public class EnemySumo : Enemy
    {
        public static PixObjectPool<EnemySumo> Pool = new PixObjectPool<EnemySumo>(4);

        private float stompSeconds = 0;

        public EnemySumo() : base("EnemySumo", 16)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("Stomp", new int[] { 1 });
            Animation.AddSequence("Die", new int[] { 2 });
            GenerateCollisionMaskFromAnimation();
        }

        protected override bool CountsForPacifist { get { return false; } }

        protected override string DeathSound { get { return "Flop"; } }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            stompSeconds = 1.2f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!Fighting)
                return;

            // The leg is raised for the last 0.4 s of each stomp cycle.
            float before = stompSeconds;
            stompSeconds -= secondsElapsed;
            if (before > 0.4f && stompSeconds <= 0.4f)
            {
                Animation.PlaySequence("Stomp");
            }
            else if (stompSeconds <= 0)
            {
                stompSeconds = 1.2f;
                Animation.PlaySequence("Stand");
                if (X < PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
                {
                    PixGame.Instance.PlaySound("Thump");
                    KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 0.5f, PixGame.PixelScale * 0.5f, 0.2f);
                    KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 2 * PixGame.PixelScale, Y + Height - 4 * PixGame.PixelScale, Depth);
                }
            }
        }
    }
}
