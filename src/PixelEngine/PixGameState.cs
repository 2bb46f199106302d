using System;

namespace PixelEngine
{
	/// <summary>A named screen or mode, run by PixGame's state stack.</summary>
	public class PixGameState
	{
		// Kept by PixGame: whether Start ran without a Stop since, and the callback of a push.
		internal bool Started;
		internal Action OnPopped;

		/// <summary>Seconds of the transition away from this state (0: switch at once).</summary>
		public float TransitionSeconds { get; set; }

		/// <summary>True while another state is pushed on top of this one.</summary>
		public bool Suspended { get; internal set; }

		public virtual void Start()
		{
		}

		public virtual void Stop()
		{
		}

		/// <summary>Runs every frame while this state is on top.</summary>
		public virtual void Update(float secondsElapsed)
		{
		}

		/// <summary>Called when a switch away from this state begins.</summary>
		public virtual void BeginTransition()
		{
		}

		/// <summary>Called each frame of the transition with its progress 0..1 (at least once, with 1).</summary>
		public virtual bool UpdateTransition(float transitionPercent)
		{
			return true;
		}
	}
}
