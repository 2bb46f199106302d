using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// Places its visible children top to bottom.
	/// </summary>
	public class VerticalStack : UIContainer
	{
		internal override Vector2 MeasureContent()
		{
			return MeasureStack (true);
		}

		internal override void ArrangeChildren()
		{
			ArrangeStack (true);
		}
	}
}
