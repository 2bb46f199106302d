using System;

namespace PixelEngine
{
	/// <summary>A seeded random source; the same seed gives the same sequence.</summary>
	public class PixRandom
	{
		readonly uint seed;
		readonly Random random;

		/// <summary>A generator with a fresh seed.</summary>
		public PixRandom() : this((uint)Random.Shared.Next())
		{
		}

		internal PixRandom(uint seed)
		{
			this.seed = seed;
			random = new Random((int)seed);
		}

		/// <summary>The seed this generator was created with.</summary>
		public uint GetSeed()
		{
			return seed;
		}

		/// <summary>A float in [0, 1).</summary>
		public float Next()
		{
			return random.NextSingle();
		}

		/// <summary>An int in [0, max).</summary>
		public int Next(int max)
		{
			return random.Next(max);
		}

		/// <summary>A float in center ± delta.</summary>
		public float RandomBracket(float center, float delta)
		{
			return center - delta + Next() * 2 * delta;
		}
	}
}
