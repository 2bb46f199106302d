using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	/// <summary>
	/// A drawable in a named collision group, with an optional pixel mask. PixScene.CheckCollision tests
	/// masks pixel-exactly; an object without a mask collides by its bounding box.
	/// </summary>
	public class PixCollidableObject : PixDrawable
	{
		/// <summary>Members of each collision group, in the order they joined.</summary>
		internal static readonly Dictionary<string, List<PixCollidableObject>> CollisionGroups =
			new Dictionary<string, List<PixCollidableObject>>();

		string collisionGroup;

		protected PixMask mask;

		public PixMask Mask { get { return mask; } }

		public bool CollisionEnabled { get; set; } = true;

		/// <summary>World rectangle X, Y, Width, Height.</summary>
		public virtual Rectangle BoundingBox
		{
			get { return new Rectangle((int)X, (int)Y, (int)width, (int)height); }
		}

		public void SetCollisionGroup(string group)
		{
			if (collisionGroup != null)
				CollisionGroups[collisionGroup].Remove(this);
			collisionGroup = group;
			List<PixCollidableObject> members;
			if (!CollisionGroups.TryGetValue(group, out members))
			{
				members = new List<PixCollidableObject>();
				CollisionGroups[group] = members;
			}
			members.Add(this);
		}

		/// <summary>Mask from the opaque pixels of the current Image.</summary>
		public void GenerateCollisionMaskFromImage()
		{
			mask = new PixMask(Image);
		}

		/// <summary>Mask from the opaque pixels of a separate mask image laid out like Image.</summary>
		public void GenerateCollisionMaskFromImage(PixImage maskImage)
		{
			mask = new PixMask(maskImage);
		}

		/// <summary>Distance between the centres of the two objects.</summary>
		public float GetDistance(PixCollidableObject other)
		{
			float dx = (other.X + other.width / 2) - (X + width / 2);
			float dy = (other.Y + other.height / 2) - (Y + height / 2);
			return MathF.Sqrt(dx * dx + dy * dy);
		}
	}
}
