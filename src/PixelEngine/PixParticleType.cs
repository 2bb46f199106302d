namespace PixelEngine
{
	/// <summary>
	/// A particle behaviour registered with PixParticleSystem.AddParticleType. The lifetime of each
	/// particle is Duration ± DurationRand; Frames are stepped through once over it and Fade ramps
	/// alpha to 0.
	/// </summary>
	public class PixParticleType
	{
		public float Duration { get; set; }
		public float DurationRand { get; set; }
		public bool Fade { get; set; }
		public int[] Frames { get; set; }

		/// <summary>Floor line where particles land (none by default).</summary>
		public float BaseY { get; set; } = float.MaxValue;

		public PixParticleSystem ParticleSystem { get; internal set; }

		/// <summary>Sets up a newly emitted particle (already placed at its emit position).</summary>
		internal virtual void StartParticle(PixParticle particle)
		{
		}

		/// <summary>Moves the particle; false ends it. The base behaviour keeps it where it is.</summary>
		public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			return true;
		}
	}
}
