using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// The hardest enemy. He throws one Shuriken (high or low) when the hero comes in range,
    /// then advances behind a sword guard that switches between high and low every 0.45 s: the
    /// hero has to time his attack and match it (jump-kick over the low guard, slide-kick under
    /// the high one); attacking into the blade kills him.
    /// </summary>
    public class EnemyBlack : Enemy
    {
        // The blade in the 12 x 12 guard frames: 5 art pixels out in front, 9 or 2 above the floor.
        private static PixMask highGuardMask = CreateWeaponMask(12, 0, 2, 5, 2);
        private static PixMask lowGuardMask = CreateWeaponMask(12, 0, 9, 5, 2);
        private static BoolBucket highLow = new BoolBucket(PixGameBase.Random);

        public static PixObjectPool<EnemyBlack> Pool = new PixObjectPool<EnemyBlack>(5);

        private bool thrown = false;
        private bool guarding = false;
        private bool guardHigh = false;
        private float guardSeconds = 0;

        public EnemyBlack() : base("EnemyBlack", 12)
        {
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("ThrowHigh", new int[] { 1 });
            Animation.AddSequence("ThrowLow", new int[] { 1 });
            Animation.AddSequence("GuardHigh", new int[] { 2 });
            Animation.AddSequence("GuardLow", new int[] { 3 });
            Animation.AddSequence("Die", new int[] { 4 });
            GenerateCollisionMaskFromAnimation();
        }

        protected override PixMask WeaponMask
        {
            get { return guarding && !dead ? (guardHigh ? highGuardMask : lowGuardMask) : null; }
        }

        protected override string IdleSequence
        {
            get { return guardHigh ? "GuardHigh" : "GuardLow"; }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            thrown = false;
            guarding = false;
            guardHigh = highLow.Choose();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (!Fighting)
                return;

            if (!thrown && PlayerDistance >= 40 * PixGame.PixelScale)
            {
                if (ReadyToThrow(secondsElapsed, 0))
                {
                    Throw(Shuriken.Pool.ObtainObject(), highLow.Choose());
                    thrown = true;
                    guardSeconds = 0.3f;
                }
                return;
            }

            guardSeconds -= secondsElapsed;
            if (guardSeconds <= 0)
            {
                guarding = true;
                guardHigh = !guardHigh;
                guardSeconds = 0.45f;
                DX = -12 * PixGame.PixelScale;
                Animation.PlaySequence(guardHigh ? "GuardHigh" : "GuardLow");
            }
        }
    }
}
