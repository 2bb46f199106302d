using System.Collections.Generic;

namespace PixelEngine
{
	/// <summary>
	/// A weighted shuffle bag: Add puts count tickets of an item in, Choose draws one without putting it
	/// back. An empty bag is refilled with every ticket before drawing.
	/// </summary>
	public class RandomBucket<T>
	{
		readonly PixRandom random;
		readonly List<T> tickets = new List<T>();
		readonly List<T> bag = new List<T>();

		public RandomBucket(PixRandom random)
		{
			this.random = random;
		}

		public RandomBucket<T> Add(T item, int count)
		{
			for (int i = 0; i < count; i++)
			{
				tickets.Add(item);
				bag.Add(item);
			}
			return this;
		}

		public T Choose()
		{
			if (bag.Count == 0)
				Reset();
			int index = random.Next(bag.Count);
			T item = bag[index];
			bag[index] = bag[bag.Count - 1];
			bag.RemoveAt(bag.Count - 1);
			return item;
		}

		/// <summary>Draws left before the bag is empty.</summary>
		public int ChooseCount()
		{
			return bag.Count;
		}

		/// <summary>Puts every ticket back.</summary>
		public void Reset()
		{
			bag.Clear();
			bag.AddRange(tickets);
		}

		/// <summary>Removes every item.</summary>
		public void Clear()
		{
			tickets.Clear();
			bag.Clear();
		}
	}

	/// <summary>True and false, one ticket each.</summary>
	public class BoolBucket : RandomBucket<bool>
	{
		public BoolBucket(PixRandom random) : base(random)
		{
			Add(true, 1);
			Add(false, 1);
		}
	}
}
