using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Places its visible children left to right.
	/// </summary>
	public class HorizontalStack : UIContainer
	{
		internal override Vector2 MeasureContent()
		{
			return MeasureStack (false);
		}

		internal override void ArrangeChildren()
		{
			ArrangeStack (false);
		}
	}
}
