using System;

namespace PixelEngine
{
	/// <summary>Timed steps run in order (intro animations, cut-scenes).</summary>
	public class ScriptedSequence
	{
		int stepIndex = -1;
		float stepSeconds;

		public SequenceStep[] Steps { get; set; }

		/// <summary>Starts from the first step, running its StartAction.</summary>
		public void Start()
		{
			stepIndex = 0;
			stepSeconds = 0;
			Steps[0].Begin();
			Advance();
		}

		public void Update(float secondsElapsed)
		{
			if (stepIndex < 0 || stepIndex >= Steps.Length)
				return;

			stepSeconds += secondsElapsed;
			Advance();
		}

		// Moves past every finished step: a FinishCheck step when it returns true, else after its length
		// (0-length steps at once). The time left over goes to the next timed step.
		void Advance()
		{
			while (stepIndex >= 0 && stepIndex < Steps.Length)
			{
				SequenceStep step = Steps[stepIndex];
				if (step.FinishCheck != null)
				{
					if (!step.FinishCheck(stepSeconds))
						return;
					stepSeconds = 0;
				}
				else
				{
					if (stepSeconds < step.StepLengthSeconds)
						return;
					stepSeconds -= step.StepLengthSeconds;
				}

				if (++stepIndex < Steps.Length)
					Steps[stepIndex].Begin();
			}
		}
	}

	/// <summary>One step of a ScriptedSequence.</summary>
	public class SequenceStep
	{
		/// <summary>Length of the step; 0 ends it at once (unless FinishCheck decides).</summary>
		public float StepLengthSeconds { get; set; }

		/// <summary>Runs when the step begins.</summary>
		public Action StartAction { get; set; }

		/// <summary>Polled with the step's elapsed seconds; the step ends when it returns true.</summary>
		public Func<float, bool> FinishCheck { get; set; }

		internal void Begin()
		{
			if (StartAction != null)
				StartAction();
		}
	}
}
