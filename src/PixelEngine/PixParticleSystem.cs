using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Sprite particles in world space: each particle draws a frame (frameWidth x frameHeight) of the
	/// image, chosen from its type's Frames over its lifetime. At most maxParticles live at once; emits
	/// beyond that are dropped.
	/// </summary>
	public class PixParticleSystem : PixObject
	{
		readonly PixImage image;
		internal readonly int FrameWidth;
		internal readonly int FrameHeight;
		readonly Dictionary<string, PixParticleType> types = new Dictionary<string, PixParticleType>();
		internal readonly PixParticle[] Particles;
		internal int Count;

		public PixParticleSystem(PixImage image, int frameWidth, int frameHeight, int maxParticles)
		{
			this.image = image;
			FrameWidth = frameWidth;
			FrameHeight = frameHeight;
			Particles = new PixParticle[maxParticles];
			for (int i = 0; i < maxParticles; i++)
				Particles[i] = new PixParticle();
		}

		public void AddParticleType(string name, PixParticleType type)
		{
			type.ParticleSystem = this;
			types[name] = type;
		}

		public void Emit(string type, float x, float y, float depth)
		{
			Spawn(type, x, y, depth);
		}

		/// <summary>Starts a particle of the type at (x, y); null when the system is full.</summary>
		internal PixParticle Spawn(string typeName, float x, float y, float depth)
		{
			if (Count == Particles.Length)
				return null;
			PixParticleType type = types[typeName];
			PixParticle particle = Particles[Count++];
			particle.Type = type;
			particle.X = x;
			particle.Y = y;
			particle.DX = 0;
			particle.DY = 0;
			particle.Depth = depth;
			particle.Age = 0;
			particle.Color = PixColor.White;
			particle.Duration = type.Duration > 0 ? Math.Max(0.01f, PixGameBase.Random.RandomBracket(type.Duration, type.DurationRand)) : 0;
			type.StartParticle(particle);
			return particle;
		}

		public void Clear()
		{
			Count = 0;
		}

		public override void Update(float secondsElapsed)
		{
			// Backwards, so a particle emitted meanwhile (appended at the end) waits for the next frame.
			for (int i = Count - 1; i >= 0; i--)
			{
				PixParticle particle = Particles[i];
				particle.Age += secondsElapsed;
				bool alive = (particle.Duration == 0 || particle.Age < particle.Duration) &&
					particle.Type.UpdateParticle(particle, secondsElapsed);
				if (!alive)
				{
					Count--;
					Particles[i] = Particles[Count];
					Particles[Count] = particle;
				}
			}
		}

		/// <summary>The particle's colour, faded by its age when its type fades.</summary>
		internal static PixColor GetColor(PixParticle particle)
		{
			PixColor c = particle.Color;
			if (!particle.Type.Fade || particle.Duration == 0)
				return c;
			float alpha = 1 - particle.Age / particle.Duration;
			return new PixColor(c.R, c.G, c.B, (int)(c.A * alpha));
		}

		public override void Draw()
		{
			PixScene scene = PixGame.Instance.Scene;
			float cameraX = PixGame.Instance.CameraX, cameraY = PixGame.Instance.CameraY;
			for (int i = 0; i < Count; i++)
			{
				PixParticle particle = Particles[i];
				int[] frames = particle.Type.Frames;
				int frame = 0;
				if (frames != null)
				{
					int index = particle.Duration == 0 ? 0 : (int)(particle.Age / particle.Duration * frames.Length);
					frame = frames[Math.Min(index, frames.Length - 1)];
				}
				Rectangle src = PixAnimation.GetFrameRectangle(image, FrameWidth, FrameHeight, frame);
				scene.Draw(image, MathF.Floor(particle.X - cameraX), MathF.Floor(particle.Y - cameraY), src,
					GetColor(particle), 1, particle.Depth, false);
			}
		}
	}
}
