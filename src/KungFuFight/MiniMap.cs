/*
 * Draws a minimap bar with a hero marker, a distance label and checkpoint markers placed relative
 * to the player's x position. Callers fill the checkpoints with ClearCheckpoints and
 * AddCheckpoint, and update the label through SetDistance. DrawContents maps world x to bar pixels
 * at one pixel per 50 world units, draws the markers, then draws the child images.
 */
using System.Collections.Generic;
using System.Linq;

using PixelEngine;

namespace KungFuFight
{
	public class MiniMap : Dock
	{
		private int displaySize;
		private PixImage checkPointImage;
		private TextBlock distanceBlock;
		
		private float scale = 50;
		private int baseOffset = PixGame.PixelScale;
		private int playerOffset = PixGame.PixelScale * 5;
		
		// The x positions of the checkpoints.
		private List<int> checkPoints = new List<int>();
		
		public MiniMap ()
		{
			HorizontalAlignment = EHorizontalAlignment.Right;
			HorizontalPadding = PixGame.PixelScale * 8;
			VerticalAlignment = EVerticalAlignment.Top;
			
			if (AppStore.NeedsTitleSafeArea) {
				VerticalPadding = PixGame.Instance.ScreenHeight * 0.12f;
			}
			
			Width = PixGame.Instance.GetImage ("MiniMap").Width;
			checkPointImage = PixGame.Instance.GetImage ("CheckPointMapMarker");
			
			// The usable width is the map image minus a baseOffset margin on each side.
			displaySize = PixGame.Instance.GetImage ("MiniMap").Width - baseOffset * 2;
			
			Children.Add (new PixelEngine.ImageElement 
			{
				Image = PixelEngine.PixGame.Instance.GetImage ("HeroMapMarker"),
				HorizontalPadding = baseOffset + playerOffset - PixelEngine.PixGame.PixelScale,
				VerticalPadding = 0
			});
			
			distanceBlock = new PixelEngine.TextBlock
			{
				Font = PixelEngine.PixGame.Instance.GetFont ("Small"),
				HorizontalPadding = baseOffset + playerOffset + PixelEngine.PixGame.PixelScale * 4,
				VerticalPadding = 0,
			};
			
			Children.Add (distanceBlock);
			
			Children.Add (new PixelEngine.ImageElement 
			{
				Image = PixelEngine.PixGame.Instance.GetImage ("MiniMap"),
				VerticalPadding = PixelEngine.PixGame.PixelScale * 5
			});
		}
		
		public void ClearCheckpoints()
		{
			checkPoints.Clear();
		}
		
		public void AddCheckpoint(int pos)
		{
			checkPoints.Add (pos);
		}
		
		int lastDistance = -1;
		public void SetDistance(int distance)
		{
			// An unchanged distance skips rebuilding the label text. lastDistance starts at -1, so
			// the first call always writes.
			if (distance == lastDistance)
				return;
			
			lastDistance = distance;
			
			distanceBlock.PixText.Clear ();
			distanceBlock.PixText.Append (distance);
			distanceBlock.PixText.Append ('m');
		}
		
		protected override void DrawContents ()
		{			
			var playerX = KungFuGame.Instance.Player.X;
			var minX = playerX - playerOffset * scale;
			// Example with PixelScale 2: playerOffset is 10, so minX is 500 units behind the
			// player, and a checkpoint at the player's x lands 10 pixels past baseOffset, next to
			// the hero marker's padding.
			var maxX = minX + (displaySize - checkPointImage.Width) * scale;
			var y = ContentLayout.Offset.Y + PixGame.PixelScale * 6 - checkPointImage.Height;
			
			var imageScale = 0.5f;
			
			// The break assumes the checkpoints were added in ascending x order.
			for (int i = 0; i < checkPoints.Count; ++i)
			{
				if (checkPoints[i] < minX)
					continue;
				
				if (checkPoints[i] > maxX)
					break;
				
				PixGame.Instance.Scene.DrawImageAbsolute (checkPointImage, 
				                                          ContentLayout.Offset.X + baseOffset + (checkPoints[i] - minX) / this.scale, 
				                                          y, 
				                                          imageScale, 
				                                          PixColor.White);
			}
			
			base.DrawContents ();
		}
	}
}
