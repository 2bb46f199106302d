namespace PixelEngine
{
	/// <summary>One live particle, moved by its type's UpdateParticle.</summary>
	public class PixParticle
	{
		public float X;
		public float Y;
		public float DX;
		public float DY;
		public float Depth;
		/// <summary>Seconds since it was emitted.</summary>
		public float Age;
		/// <summary>Lifetime in seconds; 0 lives until its type ends it or the system is cleared.</summary>
		public float Duration;
		public PixColor Color;

		internal PixParticleType Type;
		// Per-particle state of the behaviours: implosion start and target, drift phase.
		internal float StartX, StartY, TargetX, TargetY, Phase;
	}
}
