using System.Collections.Generic;

namespace PixelEngine
{
	public partial class PixScene
	{
		/// <summary>
		/// The first object of the group (other than obj) that is in the world, has CollisionEnabled and
		/// overlaps obj through both masks; null when there is none.
		/// </summary>
		public PixCollidableObject CheckCollision(PixCollidableObject obj, string collisionGroup)
		{
			List<PixCollidableObject> members;
			if (!PixCollidableObject.CollisionGroups.TryGetValue(collisionGroup, out members))
				return null;
			foreach (PixCollidableObject other in members)
			{
				if (other != obj && other.InWorld && other.CollisionEnabled &&
					PixelCollision.CheckCollision(obj, obj.Mask, other, other.Mask))
					return other;
			}
			return null;
		}
	}
}
