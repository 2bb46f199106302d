/*
 * Draws a line of text beside a connector sprite, to the left of the anchor when flipped and to
 * the right otherwise. PlayText sets the text with an optional timeout that Draw counts down by
 * SecondsElapsed, clearing the text when it runs out. Empty text makes Draw return without
 * drawing.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
	public class SpeechBubble
	{
		PixDrawable speechLine;
		PixText speechText;

		bool flip;
		public bool Flip
		{
			get { return flip; }
			// Each set rebuilds the connector drawable and reloads its image, even when the value
			// is unchanged.
			set { SetFlip(value); }
		}

		public PixText SpeechText { get { return speechText; } }

        public void PlayText(string text, float displaySeconds)
        {
            speechText.Text = text;
            // A value of 0 or less leaves the text up until it is changed, because Draw only
            // counts down positive values.
            this.displaySeconds = displaySeconds;
        }

        float displaySeconds = 0;

		public SpeechBubble(bool flip)
		{
			// Loads the correct speech bubble sprite
			SetFlip(flip);

			speechText = new PixText();
			speechText.Color = new PixColor(255, 255, 0, 255);
			speechText.SetScene(PixGame.Instance.Scene);
			speechText.Depth = 0.01f;
			speechText.Font = KungFuGame.Instance.GetFont("Small");
		}

		private void SetFlip(bool flip)
		{
			this.flip = flip;
			speechLine = new PixDrawable();
			speechLine.SetScene(PixGame.Instance.Scene);
			if (flip)
			{
				speechLine.Image = KungFuGame.Instance.GetImage("SpeechLineLeft");
			}
			else
			{
				speechLine.Image = KungFuGame.Instance.GetImage("SpeechLineRight");
			}
		}

		public void Draw(float x, float y)
		{
			if (speechText.Length == 0)
				return;

            if (displaySeconds > 0)
            {
                // Time passes only on frames where Draw is called with non-empty text.
                displaySeconds -= PixGame.Instance.SecondsElapsed;
                if (displaySeconds <= 0)
                {
                    displaySeconds = 0;
                    speechText.Clear();
                }
            }

			if (flip)
			{
				speechLine.X = x - speechLine.Width;
				speechLine.Y = y - speechLine.Height;
				speechLine.Draw();
				speechText.X = x - speechLine.Width - speechText.Width - 2;
				speechText.Y = y - speechLine.Height - speechText.Height / 2;
				speechText.Draw();
			}
			else
			{
				speechLine.X = x;
				speechLine.Y = y - speechLine.Height;
				speechLine.Draw();
				speechText.X = x + speechLine.Width + 2;
				speechText.Y = y - speechLine.Height - speechText.Height / 2;
				speechText.Draw();
			}
		}
	}
}
