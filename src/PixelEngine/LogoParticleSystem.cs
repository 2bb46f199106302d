namespace PixelEngine
{
	/// <summary>
	/// Pixel particles that rebuild an image: one particle per solid mask pixel. A world object
	/// (AddObject): updated and drawn with the world.
	/// </summary>
	public class LogoParticleSystem : PixelParticleSystem
	{
		const float ParticleDepth = 0.76f;

		public LogoParticleSystem(int scale) : base(scale, 8192)
		{
		}

		/// <summary>Set by the logo state; the particles draw no shadows.</summary>
		public bool DrawShadows { get; set; } = true;

		/// <summary>
		/// Emits one particle per solid pixel of the mask, placed at (x, y) plus the pixel's position
		/// times the pixel size times scale (mirrored left to right when flipX), coloured like the mask
		/// image.
		/// </summary>
		public void EmitParticles(string type, PixMask mask, int x, int y, bool flipX, float scale)
		{
			float step = FrameWidth * scale;
			for (int my = 0; my < mask.Height; my++)
			{
				for (int mx = 0; mx < mask.Width; mx++)
				{
					if (!mask.IsSet(mx, my))
						continue;
					int column = flipX ? mask.Width - 1 - mx : mx;
					PixParticle particle = Spawn(type, x + column * step, y + my * step, ParticleDepth);
					if (particle == null)
						return;
					particle.Color = mask.GetColor(mx, my);
				}
			}
		}
	}
}
