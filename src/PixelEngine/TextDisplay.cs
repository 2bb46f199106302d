/*
 * Fades a text in or out by scaling its alpha over time. FadeText sets and centres the text and
 * starts a fade in, and FadeOut starts a fade out. Both reset the same timer, and Update turns the
 * elapsed share of the fade into the alpha of Color each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace PixelEngine
{
	public class TextDisplay : PixText // Draws for a specified time 
	{
		PixColor baseColor;
		bool fadingIn = false;
		/// <summary>
		/// secondsSoFar counts up to fadeSeconds; a fadeSeconds of zero means no gradual fade.
		/// </summary>
		float secondsSoFar = 0, fadeSeconds = 0;

		public TextDisplay(PixFont font, PixColor color)
		{
            Font = font;
			DrawAbsolute = true;
			baseColor = color;
		}

		// Setup a text to fad
		public void FadeText(string text, float fadeSeconds)
		{
            Text = text;
			X = (PixGame.Instance.ScreenWidth - width) / 2.0f; // center.

			fadingIn = true;
			this.fadeSeconds = fadeSeconds;
			secondsSoFar = 0;
		}

		// Start fading out over the next fadeSeconds seconds.
		public void FadeOut(float fadeSeconds)
		{
			fadingIn = false;
			this.fadeSeconds = fadeSeconds;
			secondsSoFar = 0;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (fadeSeconds > 0) 
			{ 
				secondsSoFar += secondsElapsed; 
				if (secondsSoFar > fadeSeconds) secondsSoFar = fadeSeconds; 
			}

			// fade runs from 0 to 255. With fadeSeconds 2 and 0.5 s elapsed it is 63 when fading
			// in or 192 when fading out, and with fadeSeconds 0 it jumps straight to 255 or 0.
			int fade = 0;
			if (fadeSeconds > 0)
			{
				fade = (int)(secondsSoFar / fadeSeconds * 255);
				if (!fadingIn) fade = 255 - fade;
			}
			else
			{
				if (fadingIn) { fade = 255; }
				else { fade = 0; }
			}

			// Alpha is the base alpha times fade over 255, so a fade of 255 gives the full base
			// colour.
			Color = new PixColor(baseColor.R, baseColor.G, baseColor.B, baseColor.A * fade / 255); // we need to scale the alpha
		}

		public override void Draw()
		{
			base.Draw();
		}
	}
}
