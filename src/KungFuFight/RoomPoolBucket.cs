using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// A weighted random choice of object pools that draws from KungFuGame.WorldRandom, with a
    /// chainable Add and helpers that add enemy pools for four difficulty tiers. The mix for each
    /// tier depends on the game's DifficultyMode.
    /// </summary>
    public class RoomPoolBucket : RandomBucket<IPixObjectPool>
    {
        public RoomPoolBucket()
            : base(KungFuGame.WorldRandom)
        {
        }

        /// <summary>
        /// Returns this, so calls chain as RoomPoolBucket rather than the base type.
        /// </summary>
        public RoomPoolBucket Add(IPixObjectPool pool, int count)
        {
            base.Add(pool, count);
            return this;
        }

        /// <summary>
        /// On Normal only gray enemies are added. Hard splits evenly between gray runners and red,
        /// and Brutal makes red two in three.
        /// </summary>
        public RoomPoolBucket AddEasyEnemy()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    Add(EnemyGray.Pool, 2);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 1);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
            }
            return this;
        }

        /// <summary>
        /// Normal adds gray and red at 2 to 1, Hard adds runners and red at 1 to 2, and Brutal adds
        /// runner, red and black equally.
        /// </summary>
        public RoomPoolBucket AddMediumEnemy()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    Add(EnemyGray.Pool, 2);
                    Add(EnemyRed.Pool, 1);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 1);
                    Add(EnemyBlack.Pool, 1);
                    break;
            }
            return this;
        }

        /// <summary>
        /// Normal adds runners and red at 1 to 2, Hard adds red and black at 2 to 1, and Brutal
        /// adds red and black at 1 to 2.
        /// </summary>
        public RoomPoolBucket AddHardEnemy()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    Add(EnemyGrayRunner.Pool, 1);
                    Add(EnemyRed.Pool, 2);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyRed.Pool, 2);
                    Add(EnemyBlack.Pool, 1);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyRed.Pool, 1);
                    Add(EnemyBlack.Pool, 2);
                    break;
            }
            return this;
        }

        /// <summary>
        /// Normal adds red and black at 2 to 1. Hard and Brutal add black only.
        /// </summary>
        public RoomPoolBucket AddSuperHardEnemy()
        {
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    Add(EnemyRed.Pool, 2);
                    Add(EnemyBlack.Pool, 1);
                    break;
                case EDifficultyMode.Hard:
                    Add(EnemyBlack.Pool, 3);
                    break;
                case EDifficultyMode.Brutal:
                    Add(EnemyBlack.Pool, 3);
                    break;
            }
            return this;
        }
    }
}
