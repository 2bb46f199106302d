using System.Collections.Generic;

namespace PixelEngine
{
	/// <summary>A pool that hands out objects without knowing their type.</summary>
	public interface IPixObjectPool
	{
		PixObject ObtainPixObject();
	}

	/// <summary>
	/// Recycles objects: Obtain returns a released object (or a new one) after calling Initialize on it;
	/// objects give themselves back with ReleaseObject from RemovedFromGame.
	/// </summary>
	public class PixObjectPool<T> : IPixObjectPool where T : PixObject, new()
	{
		readonly Stack<T> free;

		/// <summary>Room for initialSize released objects; objects are created when first needed.</summary>
		public PixObjectPool(int initialSize)
		{
			free = new Stack<T>(initialSize);
		}

		public T ObtainObject()
		{
			T obj = free.Count > 0 ? free.Pop() : new T();
			obj.Initialize();
			return obj;
		}

		public PixObject ObtainPixObject()
		{
			return ObtainObject();
		}

		public void ReleaseObject(T obj)
		{
			free.Push(obj);
		}

		public void ReleasePixObject(PixObject obj)
		{
			ReleaseObject((T)obj);
		}
	}
}
