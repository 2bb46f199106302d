namespace PixelEngine
{
	/// <summary>
	/// The studio splash: the "BrarafenLogo" image centred at the given scale, faded in and out over about
	/// two seconds (a tap or "Interrupt" skips it), then the state named nextStateName.
	/// </summary>
	public class BrarafenLogoState : PixGameState
	{
		const float ShowSeconds = 2, FadeSeconds = 0.3f;

		readonly string nextStateName;
		readonly int scale;
		PixDrawable logo;
		float seconds;

		public BrarafenLogoState(string nextStateName, int scale)
		{
			this.nextStateName = nextStateName;
			this.scale = scale;
		}

		public override void Start()
		{
			base.Start();

			PixGame game = PixGame.Instance;
			PixImage image = game.GetImage("BrarafenLogo");
			logo = new PixDrawable
			{
				Image = image,
				Scale = scale,
				X = (game.ScreenWidth - image.Width * scale) / 2f,
				Y = (game.ScreenHeight - image.Height * scale) / 2f,
				Depth = 0.5f,
				DrawAbsolute = true,
				Color = PixColor.Transparent
			};
			game.AddObject(logo);
			seconds = 0;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			seconds += secondsElapsed;
			if (seconds >= ShowSeconds || PixGameBase.InputManager.WasClicked("Interrupt"))
			{
				PixGame.Instance.SetGameState(nextStateName);
				return;
			}

			float fade = PixUtil.Clamp(System.Math.Min(seconds, ShowSeconds - seconds) / FadeSeconds, 0, 1);
			logo.Color = new PixColor(255, 255, 255, (int)(255 * fade));
		}

		public override void Stop()
		{
			base.Stop();
			PixGame.Instance.RemoveObject(logo);
		}
	}
}
