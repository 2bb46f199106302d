using System;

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

		/// <summary>Each particle also draws a half-transparent black copy one pixel size down-right.</summary>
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

		public override void Draw()
		{
			if (DrawShadows)
			{
				PixScene scene = PixGame.Instance.Scene;
				float cameraX = PixGame.Instance.CameraX - FrameWidth, cameraY = PixGame.Instance.CameraY - FrameHeight;
				for (int i = 0; i < Count; i++)
				{
					PixParticle particle = Particles[i];
					PixColor shadow = new PixColor(0, 0, 0, GetColor(particle).A / 2);
					scene.FillRectangle(MathF.Floor(particle.X - cameraX), MathF.Floor(particle.Y - cameraY),
						FrameWidth, FrameHeight, shadow, particle.Depth + 0.001f);
				}
			}
			base.Draw();
		}
	}
}
