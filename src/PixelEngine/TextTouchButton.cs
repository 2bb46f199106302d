namespace PixelEngine
{
	/// <summary>
	/// A touch button showing a text label on the default button nine-patch (the pressed one while
	/// pressed or selected in a menu). TextHorizontalPadding is the total added beside the label;
	/// none is added above and below it, so a one-line button is DefaultTextVerticalPadding (the
	/// measured "Yy" height) tall, and a leaderboard row one and a half times that.
	/// </summary>
	public class TextTouchButton : TouchButton
	{
		public static float DefaultTextHorizontalPadding { get; set; }
		public static float DefaultTextVerticalPadding { get; set; }

		TextBlock label;

		public TextTouchButton(string inputName) : this(inputName, inputName)
		{
		}

		public TextTouchButton(string inputName, string text) : base(inputName)
		{
			label = new TextBlock (text)
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Center,
			};
			TextHorizontalPadding = DefaultTextHorizontalPadding;
			Child = label;
		}

		public string Text
		{
			get { return label.Text; }
			set { label.Text = value; }
		}

		public PixColor TextColor
		{
			get { return label.TextColor; }
			set { label.TextColor = value; }
		}

		public PixFont Font
		{
			get { return label.Font; }
			set { label.Font = value; }
		}

		public float TextHorizontalPadding
		{
			get { return label.HorizontalPadding * 2; }
			set { label.HorizontalPadding = value / 2; }
		}

		internal override void DrawBackground()
		{
			base.DrawBackground ();
			PixImage image = Pressed || Highlighted ? PixUI.DefaultPressedNinePatch : PixUI.DefaultUnpressedNinePatch;
			NinePatch.DrawPatch (image, ContentLayout, image.Width / 3, image.Height / 3, true, Fade (PixColor.White));
		}
	}
}
