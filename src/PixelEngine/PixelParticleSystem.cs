using System;

namespace PixelEngine
{
	/// <summary>Particles drawn as coloured squares of pixelScale x pixelScale in world space.</summary>
	public class PixelParticleSystem : PixParticleSystem
	{
		public PixelParticleSystem(int pixelScale, int maxParticles)
			: base(null, pixelScale, pixelScale, maxParticles)
		{
		}

		public void Emit(string type, float x, float y, float depth, PixColor color)
		{
			PixParticle particle = Spawn(type, x, y, depth);
			if (particle != null)
				particle.Color = color;
		}

		public void EmitFromMask(string type, float x, float y, float depth, PixMask mask, int pixelScale, int width, int height)
		{
			EmitFromMask(type, x, y, 0, 0, depth, mask, pixelScale, width, height);
		}

		/// <summary>
		/// Bursts an object of width x height at (x, y) into pixels: one particle for every solid mask
		/// pixel sampled every pixelScale, coloured like the mask image there, with dx, dy added to the
		/// type's starting velocity.
		/// </summary>
		public void EmitFromMask(string type, float x, float y, float dx, float dy, float depth, PixMask mask, int pixelScale, int width, int height)
		{
			for (int my = 0; my < height; my += pixelScale)
			{
				for (int mx = 0; mx < width; mx += pixelScale)
				{
					if (!mask.IsSet(mx, my))
						continue;
					PixParticle particle = Spawn(type, x + mx, y + my, depth);
					if (particle == null)
						return;
					particle.DX += dx;
					particle.DY += dy;
					particle.Color = mask.GetColor(mx, my);
				}
			}
		}

		public override void Draw()
		{
			PixScene scene = PixGame.Instance.Scene;
			float cameraX = PixGame.Instance.CameraX, cameraY = PixGame.Instance.CameraY;
			for (int i = 0; i < Count; i++)
			{
				PixParticle particle = Particles[i];
				scene.FillRectangle(MathF.Floor(particle.X - cameraX), MathF.Floor(particle.Y - cameraY),
					FrameWidth, FrameHeight, GetColor(particle), particle.Depth);
			}
		}
	}
}
