namespace PixelEngine
{
	/// <summary>
	/// A labelled button of a dialog or panel; touching it raises its named input.
	/// </summary>
	public class DialogButton : TextTouchButton
	{
		public DialogButton(string inputName, string text) : base(inputName, text)
		{
		}
	}
}
