namespace PixelEngine
{
	/// <summary>
	/// A labelled button of a dialog or panel; touching it raises its named input.
	/// </summary>
	public class DialogButton : TextTouchButton
	{
		public DialogButton(string inputName, string text) : base(inputName, text)
		{
			// Buttons placed side by side in a row keep a gap between them.
			HorizontalPadding = PixGame.PixelScale * 2;
		}
	}
}
