/*
 * Draws a yellow Warlord label beside a health bar image and overlays NumHealth segment images on
 * the bar. The child stack does the layout. DrawContents runs the base drawing first, then places
 * the segments from the bar image's laid-out offset, so the segments follow wherever the bar ends
 * up.
 */
using System.Collections.Generic;

namespace KungFuFight
{
	public class HealthBar : PixelEngine.Dock
	{
		public int NumHealth 
		{
			get { return numHealth; }
			set { numHealth = value; }
		}
		
		PixelEngine.PixImage healthSegment;
		PixelEngine.ImageElement healthBar;
		
		int numHealth = 6;
		
		public HealthBar ()
		{
			HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right;
			VerticalAlignment = PixelEngine.EVerticalAlignment.Top;
			VerticalPadding = PixelEngine.PixGame.PixelScale * 30;
			// Width is taken from the minimap image and height from the bar image.
			Width = PixelEngine.PixGame.Instance.GetImage ("MiniMap").Width;
			Height = PixelEngine.PixGame.Instance.GetImage ("HealthBar").Height;
			
			healthSegment = PixelEngine.PixGame.Instance.GetImage ("HealthSegment");
			
			healthBar = new PixelEngine.ImageElement 
			{
				Image = PixelEngine.PixGame.Instance.GetImage ("HealthBar"),
				ZOffset = 0.01f,
				HorizontalPadding = PixelEngine.PixGame.PixelScale * 2
			};
			
			Children.Add (new PixelEngine.HorizontalStack 
			              {
				Children = new List<PixelEngine.UIElement> 
				{
					new PixelEngine.TextBlock("Warlord")
					{
						HorizontalAlignment = PixelEngine.EHorizontalAlignment.Right,
						HorizontalPadding = PixelEngine.PixGame.PixelScale * 3,
						VerticalAlignment = PixelEngine.EVerticalAlignment.Center,
						TextColor = new PixelEngine.PixColor (0xFF, 0xFF, 0x00, 0xFF)
					},
					
					healthBar,
				}
			});
		}
		
		protected override void DrawContents ()
		{
			base.DrawContents ();
			
			var scale = 0.5f;
			var x = healthBar.ContentLayout.Offset.X + PixelEngine.PixGame.PixelScale * 2;
			var y = healthBar.ContentLayout.Offset.Y + PixelEngine.PixGame.PixelScale * 2;
			
			for (int i = 0; i < numHealth; ++i)
			{
				// Segments are drawn at half scale, yet x advances by the full segment width. With
				// the default 6 segments the row spans six unscaled widths, starting two scaled
				// pixels inside the bar.
				PixelEngine.PixGame.Instance.Scene.DrawImageAbsolute (healthSegment, x, y, scale, PixelEngine.PixColor.White);
				x += healthSegment.Width;
			}
		}
	}
}
