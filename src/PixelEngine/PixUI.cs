namespace PixelEngine
{
	/// <summary>
	/// The UI skin: button nine-patch images.
	/// </summary>
	public static class PixUI
	{
		public static PixImage DefaultPressedNinePatch { get; set; }
		public static PixImage DefaultUnpressedNinePatch { get; set; }
	}
}
