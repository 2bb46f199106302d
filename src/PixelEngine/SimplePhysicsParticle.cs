namespace PixelEngine
{
	/// <summary>
	/// Starts with DX, DY (each ± VelocityRand), falls with Gravity and comes to rest on BaseY.
	/// </summary>
	public class SimplePhysicsParticle : PixParticleType
	{
		public float DX { get; set; }
		public float DY { get; set; }
		public float VelocityRand { get; set; }
		public float Gravity { get; set; }

		internal override void StartParticle(PixParticle particle)
		{
			particle.DX = PixGameBase.Random.RandomBracket(DX, VelocityRand);
			particle.DY = PixGameBase.Random.RandomBracket(DY, VelocityRand);
		}

		public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			particle.DY += Gravity * secondsElapsed;
			particle.X += particle.DX * secondsElapsed;
			particle.Y += particle.DY * secondsElapsed;
			if (particle.Y > BaseY)
			{
				particle.Y = BaseY;
				particle.DX = 0;
				particle.DY = 0;
			}
			return true;
		}
	}
}
