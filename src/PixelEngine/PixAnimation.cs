using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// A sprite sheet cut into frames of SpriteWidth x SpriteHeight (left to right, top to bottom) with
	/// named sequences of frame indices. The position is counted in frames of the current sequence.
	/// </summary>
	public class PixAnimation
	{
		class Sequence
		{
			public int[] Frames;
			public float FramesPerSecond;
			public bool Loop;
		}

		readonly Dictionary<string, Sequence> sequences = new Dictionary<string, Sequence>();
		Sequence current;
		float position;

		// The sequence to go back to when a sequence played with returnToPrevious ends.
		string returnName;
		float returnPosition;
		string currentName;

		public PixAnimation(PixImage image, int frameWidth, int frameHeight)
		{
			Image = image;
			SpriteWidth = frameWidth;
			SpriteHeight = frameHeight;
		}

		internal PixImage Image { get; }

		public int SpriteWidth { get; }

		public int SpriteHeight { get; }

		public float CurrentPosition { get { return position; } }

		/// <summary>Source rectangle of the current frame (frame 0 before any sequence plays).</summary>
		public Rectangle SpriteSubRectangle
		{
			get
			{
				int frame = current == null ? 0 : current.Frames[(int)position];
				return GetFrameRectangle(Image, SpriteWidth, SpriteHeight, frame);
			}
		}

		public static Rectangle GetFrameRectangle(PixImage image, int frameWidth, int frameHeight, int frame)
		{
			int columns = image.Width / frameWidth;
			return new Rectangle(frame % columns * frameWidth, frame / columns * frameHeight, frameWidth, frameHeight);
		}

		/// <summary>A looping sequence at 12 frames per second.</summary>
		public void AddSequence(string name, int[] frames)
		{
			AddSequence(name, frames, 12, true);
		}

		public void AddSequence(string name, int[] frames, float framesPerSecond, bool loop)
		{
			sequences[name] = new Sequence { Frames = frames, FramesPerSecond = framesPerSecond, Loop = loop };
			// The first sequence added plays until another is chosen (single-sequence sheets never pick one).
			if (current == null)
				PlaySequence(name);
		}

		/// <summary>Plays the sequence from its start.</summary>
		public void PlaySequence(string name)
		{
			PlaySequence(name, 0, false);
		}

		/// <summary>Plays the sequence from a position (e.g. another sequence's CurrentPosition).</summary>
		public void PlaySequence(string name, float position)
		{
			PlaySequence(name, position, false);
		}

		/// <summary>
		/// Plays the sequence from a position. With returnToPrevious it is played once and then the
		/// sequence that was playing before resumes where it was (a second such call while one is running
		/// keeps the same sequence to return to); without, the new sequence simply replaces the old.
		/// </summary>
		public void PlaySequence(string name, float position, bool returnToPrevious)
		{
			if (!returnToPrevious)
				returnName = null;
			else if (returnName == null && current != null)
			{
				returnName = currentName;
				returnPosition = this.position;
			}
			current = sequences[name];
			currentName = name;
			this.position = Limit(position);
		}

		/// <summary>Advances the current sequence (PixEntity.Update calls it).</summary>
		internal void Update(float secondsElapsed)
		{
			if (current == null)
				return;
			position += current.FramesPerSecond * secondsElapsed;
			if (position >= current.Frames.Length && !current.Loop && returnName != null)
			{
				string name = returnName;
				returnName = null;
				current = sequences[name];
				currentName = name;
				position = Limit(returnPosition);
			}
			else
				position = Limit(position);
		}

		/// <summary>Wraps a looping sequence's position, holds a finished one on its last frame.</summary>
		float Limit(float value)
		{
			int count = current.Frames.Length;
			if (value < count)
				return value;
			return current.Loop ? value % count : count - 1;
		}
	}
}
