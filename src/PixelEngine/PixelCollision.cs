using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public static class PixelCollision
	{
		/// <summary>
		/// Whether the two objects overlap, testing the given masks pixel by pixel inside the overlap of
		/// their bounding boxes. A null mask counts as solid over the whole bounding box.
		/// </summary>
		public static bool CheckCollision(PixCollidableObject a, PixMask maskA, PixCollidableObject b, PixMask maskB)
		{
			Rectangle overlap = Rectangle.Intersect(a.BoundingBox, b.BoundingBox);
			if (overlap.Width <= 0 || overlap.Height <= 0)
				return false;
			if (maskA == null && maskB == null)
				return true;

			int ax = (int)a.X, ay = (int)a.Y, bx = (int)b.X, by = (int)b.Y;
			for (int y = overlap.Top; y < overlap.Bottom; y++)
			{
				for (int x = overlap.Left; x < overlap.Right; x++)
				{
					if ((maskA == null || maskA.IsSet(x - ax, y - ay)) && (maskB == null || maskB.IsSet(x - bx, y - by)))
						return true;
				}
			}
			return false;
		}
	}
}
