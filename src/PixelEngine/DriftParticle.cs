using System;

namespace PixelEngine
{
	/// <summary>
	/// Drifts at DriftDX (± DriftDelta per particle), DriftDY, swaying sideways by up to DriftDelta, and
	/// settles on BaseY (falling petals).
	/// </summary>
	public class DriftParticle : PixParticleType
	{
		public float DriftDX { get; set; }
		public float DriftDY { get; set; }
		public float DriftDelta { get; set; }

		internal override void StartParticle(PixParticle particle)
		{
			particle.DX = PixGameBase.Random.RandomBracket(DriftDX, DriftDelta);
			particle.DY = DriftDY;
			particle.Phase = PixGameBase.Random.Next() * MathF.PI * 2;
		}

		public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			if (particle.Y < BaseY)
			{
				float sway = MathF.Sin(particle.Age * MathF.PI + particle.Phase) * DriftDelta;
				particle.X += (particle.DX + sway) * secondsElapsed;
				particle.Y += particle.DY * secondsElapsed;
				if (particle.Y > BaseY)
					particle.Y = BaseY;
			}
			return true;
		}
	}
}
