using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Holds a polearm upright until the hero is 110 art pixels away, then thrusts it high or low
    /// (at random) and holds it out. A low thrust is jumped and jump-kicked; a high one is slid
    /// under and slide-kicked, or killed over the top with a jump kick ("PoleVault", in Player).
    /// Attacking into the pole itself kills the hero.
    /// </summary>
    public class EnemyPolearm : Enemy
    {
        // The pole in the 16 x 16 thrust frames: 9 art pixels out in front, 9 or 3 above the floor.
        private static PixMask highMask = CreateWeaponMask(16, 0, 6, 9, 2);
        private static PixMask lowMask = CreateWeaponMask(16, 0, 12, 9, 2);
        private static BoolBucket highLow = new BoolBucket(PixGameBase.Random);

        public static PixObjectPool<EnemyPolearm> Pool = new PixObjectPool<EnemyPolearm>(5);

        private bool thrusting = false;
        private bool high = false;

        public bool ThrustingHigh
        {
            get { return thrusting && high; }
        }

        public EnemyPolearm() : base("EnemyPolearm", 16)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("ThrustHigh", new int[] { 1 });
            Animation.AddSequence("ThrustLow", new int[] { 2 });
            Animation.AddSequence("Die", new int[] { 3 });
            GenerateCollisionMaskFromAnimation();
        }

        protected override PixMask WeaponMask
        {
            get { return thrusting && !dead ? (high ? highMask : lowMask) : null; }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            thrusting = false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!thrusting && Fighting && PlayerDistance < 110 * PixGame.PixelScale)
            {
                thrusting = true;
                high = highLow.Choose();
                Animation.PlaySequence(high ? "ThrustHigh" : "ThrustLow");
                PixGame.Instance.PlaySound("Clank");
            }
        }
    }
}
