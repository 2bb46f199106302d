/*
 * Text block anchored at the bottom center with vertical padding of five pixel-scale units.
 */
using PixelEngine;
using Sce.PlayStation.Core.Input;

namespace KungFuFight
{
	public class PressStartUI : TextBlock
	{
		public PressStartUI ()
		{
			HorizontalAlignment = EHorizontalAlignment.Center;
			VerticalAlignment = EVerticalAlignment.Bottom;

			verticalPadding = PixGame.PixelScale * 5;
		}
	}
}
