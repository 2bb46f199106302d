namespace PixelEngine
{
	/// <summary>Full-screen colour overlay that fades in (colour to clear) or out (clear to colour).</summary>
	public class ScreenFade : PixObject
	{
		readonly PixColor color;
		readonly float depth;
		float alpha, fromAlpha, toAlpha, fadeSeconds, elapsedSeconds;

		public ScreenFade(PixColor color, float depth)
		{
			this.color = color;
			this.depth = depth;
		}

		/// <summary>From the full colour to clear over the seconds (0 or less: at once).</summary>
		public void FadeIn(float seconds)
		{
			StartFade(1, 0, seconds);
		}

		/// <summary>From clear to the full colour over the seconds (0 or less: at once).</summary>
		public void FadeOut(float seconds)
		{
			StartFade(0, 1, seconds);
		}

		void StartFade(float from, float to, float seconds)
		{
			fromAlpha = from;
			toAlpha = to;
			fadeSeconds = seconds;
			elapsedSeconds = 0;
			alpha = seconds > 0 ? from : to;
		}

		public override void Update(float secondsElapsed)
		{
			if (alpha == toAlpha)
				return;

			elapsedSeconds += secondsElapsed;
			alpha = elapsedSeconds >= fadeSeconds ? toAlpha : PixUtil.Lerp(fromAlpha, toAlpha, elapsedSeconds / fadeSeconds);
		}

		public override void Draw()
		{
			if (alpha <= 0)
				return;

			PixGame game = PixGame.Instance;
			PixColor fill = new PixColor(color.R, color.G, color.B, (int)(color.A * alpha));
			Scene.FillRectangle(0, 0, game.ScreenWidth, game.ScreenHeight, fill, depth);
		}
	}
}
