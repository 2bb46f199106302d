using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Spawn only askew/normal-oriented crates
    /// Never go to flat all the time
    /// Never go to high all the time
    /// Never go to low all the time
    /// Only allow one oblique piece in a row.
    /// 
    /// 3/19/14 Added small gaps throughout
    /// </summary>
	public class CrateRoom : StandardRoom
	{
		/// <summary>
		/// World X of the next crate column; advances even when a column is left empty.
		/// </summary>
		int nextCrate;

		/// <summary>
		/// Stack height 0 to 3, where 0 places no crate, which gives the gaps.
		/// </summary>
		int crateHeight = 0;
		int numSoFar = 0;

		/// <summary>
		/// How many columns in a row must share a height before it may change, drawn from
		/// MinInARowBucket.
		/// </summary>
		int minInARow;
		public static RandomBucket<int> MinInARowBucket = new RandomBucket<int>(PixGame.Random);
		/// <summary>
		/// Equal weights for -1, 0 and +1, so the height does a clamped random walk.
		/// </summary>
		static RandomBucket<int> heightBucket = new RandomBucket<int>(PixGame.Random)
			.Add(0,3).Add(1,3).Add(-1,3);

        public static int MaxGap = 3;

		public override void Initialize()
		{
			base.Initialize();
			nextCrate = startX + PixGame.PixelScale * 100;
			crateHeight = 0;
			numSoFar = 0;
			minInARow = MinInARowBucket.Choose();
		}

		public override void Update()
		{
			base.Update();
            if (!active)
                return;

			while (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= nextCrate)
			{
				int oldCrateHeight = crateHeight;

				// Height only changes once the current run reaches minInARow columns.
				if (numSoFar > minInARow - 1)
				{
					minInARow = MinInARowBucket.Choose();
                    // Small chance of spawning nothing and updating position by a larger amount
                    // regardless of heights
                    if (PixGame.Random.Next() < crateHeight * 0.05f)
                    {
                        // The gap is 9 scaled pixels times 1 to MaxGap, then a fresh run begins.
                        nextCrate += PixGame.PixelScale * 9 * (1 + PixGame.Random.Next(MaxGap));
                        numSoFar = 0;
                        continue;
                    }
					crateHeight += heightBucket.Choose();
					if (crateHeight < 0) crateHeight = 0;
					else if (crateHeight > 3) crateHeight = 3;
				}

				// A height change starts a new run counted as this column.
				numSoFar++;
				if( crateHeight != oldCrateHeight ) 
					numSoFar = 1;

				PixEntity newCrate = null;
				switch (crateHeight)
				{
				case 0: break;
				case 1: newCrate = UnbreakableCrate.Pool.ObtainObject(); break;
				case 2: newCrate = UnbreakableCrates2.Pool.ObtainObject(); break;
				case 3: newCrate = UnbreakableCrates3.Pool.ObtainObject(); break;
				}
				if (newCrate != null)
				{
				    newCrate.X = nextCrate;
				    PixGame.Instance.AddObject(newCrate);
				}

				// Column spacing is 9 to 13 scaled pixels depending on Random.Next.
				nextCrate += (int)(PixGame.PixelScale * (9f + PixGame.Random.Next() * 4f));
			}
		}
	}
}
