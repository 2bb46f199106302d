/*
 * Wraps an element between a back and a front table image, both aligned bottom-right, in a dock
 * sized to twice the front image's height and 1.4 times its width. The element sits between the
 * two table layers in child order.
 */
namespace KungFuFight
{
	public class TableImage : PixelEngine.Dock
	{
		public TableImage (PixelEngine.UIElement element)
		{
			Height = PixelEngine.PixGame.Instance.GetImage ("TableFG").Height * 2;
			Width = PixelEngine.PixGame.Instance.GetImage ("TableFG").Width * 1.4f;
			
			Children.Add (new PixelEngine.ImageElement 
			              {
				Image = PixelEngine.PixGame.Instance.GetImage ("TableBG"),
				VerticalAlignment = PixelEngine.EVerticalAlignment.Bottom, 
				HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right,
			});
			
			Children.Add (element);
			
			Children.Add (new PixelEngine.ImageElement 
			              {
				Image = PixelEngine.PixGame.Instance.GetImage ("TableFG"),
				VerticalAlignment = PixelEngine.EVerticalAlignment.Bottom, 
				HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right,
			});
		}
	}
}
