using System.Collections.Generic;

namespace PixelEngine
{
	/// <summary>
	/// The world list. Adding and removing is safe at any time, also from inside an object's Update:
	/// each frame updates a snapshot of the list and skips objects removed meanwhile.
	/// </summary>
	public partial class PixGame
	{
		readonly List<PixObject> worldObjects = new List<PixObject>();
		readonly List<PixObject> updateSnapshot = new List<PixObject>();
		readonly List<PixObject> removeSnapshot = new List<PixObject>();

		/// <summary>Adds an object not already in the world: SetScene(Scene), then AddedToGame().</summary>
		public void AddObject(PixObject obj)
		{
			if (obj.InWorld)
				return;
			obj.InWorld = true;
			worldObjects.Add(obj);
			obj.SetScene(Scene);
			obj.AddedToGame();
		}

		/// <summary>Removes an object in the world and calls its RemovedFromGame() once.</summary>
		public void RemoveObject(PixObject obj)
		{
			if (!obj.InWorld)
				return;
			obj.InWorld = false;
			worldObjects.Remove(obj);
			obj.RemovedFromGame();
		}

		public void RemoveAllObjects()
		{
			removeSnapshot.AddRange(worldObjects);
			foreach (PixObject obj in removeSnapshot)
				RemoveObject(obj);
			removeSnapshot.Clear();
		}

		/// <summary>The nearest world object of the group, other than from, within maxDistance; else null.</summary>
		public PixCollidableObject FindClosest(PixCollidableObject from, string collisionGroup, float maxDistance)
		{
			List<PixCollidableObject> members;
			if (!PixCollidableObject.CollisionGroups.TryGetValue(collisionGroup, out members))
				return null;
			PixCollidableObject closest = null;
			float closestDistance = maxDistance;
			foreach (PixCollidableObject other in members)
			{
				if (other == from || !other.InWorld || !other.CollisionEnabled)
					continue;
				float distance = from.GetDistance(other);
				if (distance <= closestDistance)
				{
					closest = other;
					closestDistance = distance;
				}
			}
			return closest;
		}

		internal void UpdateObjects(float secondsElapsed)
		{
			updateSnapshot.Clear();
			updateSnapshot.AddRange(worldObjects);
			foreach (PixObject obj in updateSnapshot)
			{
				if (obj.InWorld)
					obj.Update(secondsElapsed);
			}
			updateSnapshot.Clear();
		}

		internal void DrawObjects()
		{
			for (int i = 0; i < worldObjects.Count; i++)
			{
				if (worldObjects[i].Visible)
					worldObjects[i].Draw();
			}
		}
	}
}
