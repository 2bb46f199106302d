namespace PixelEngine
{
	/// <summary>
	/// Starts spread out from (CenterX, CenterY) by StartScale times its distance to its emit position,
	/// flies onto that position over ImplodeSeconds and then stays there.
	/// </summary>
	public class ImplodeParticle : PixParticleType
	{
		public float StartScale { get; set; }
		public float ImplodeSeconds { get; set; }
		public float CenterX { get; set; }
		public float CenterY { get; set; }

		internal override void StartParticle(PixParticle particle)
		{
			particle.TargetX = particle.X;
			particle.TargetY = particle.Y;
			particle.StartX = CenterX + (particle.X - CenterX) * StartScale;
			particle.StartY = CenterY + (particle.Y - CenterY) * StartScale;
			particle.X = particle.StartX;
			particle.Y = particle.StartY;
		}

		public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			float t = particle.Age >= ImplodeSeconds ? 1 : particle.Age / ImplodeSeconds;
			particle.X = particle.StartX + (particle.TargetX - particle.StartX) * t;
			particle.Y = particle.StartY + (particle.TargetY - particle.StartY) * t;
			return true;
		}
	}
}
