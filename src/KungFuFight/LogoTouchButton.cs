/*
 * A stretched touch button that shows a logo image beside padded, vertically centered text. Its
 * background is tinted half-transparent white while pressed and cleared to transparent on release.
 */
namespace KungFuFight
{
	public class LogoTouchButton : PixelEngine.TouchButton
	{
		public LogoTouchButton (string name, string imageName, string text)
			: base (name)
		{
			HorizontalAlignment = PixelEngine.EHorizontalAlignment.Stretch;
			
			var hStack = new PixelEngine.HorizontalStack ();
			hStack.Children.Add (new PixelEngine.ImageElement  (imageName));
			hStack.Children.Add (new PixelEngine.TextBlock (text)
			{
				VerticalAlignment = PixelEngine.EVerticalAlignment.Center,
				HorizontalPadding = PixelEngine.PixGame.PixelScale * 5,
			});
			
			Child = hStack;
		}
		
		protected override void PressedChanged ()
		{
			base.PressedChanged ();
			
			if (Pressed)
			{
				BackgroundColor = new PixelEngine.PixColor (1, 1, 1, 0.5f);
			}
			else
			{
				BackgroundColor = PixelEngine.PixColor.Transparent;
			}
		}
	}
}
