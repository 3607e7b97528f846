/*
 * Adds list helpers: appending several items with chaining, keeping the first item for each
 * derived key, and shuffling in place with one shared Random.
 */
using System;
using System.Collections.Generic;

namespace Elsavel
{
	public static class ListExtensions
	{
		private static Random rng = new Random();

		public static List<t> AddAll<t>(this List<t> list, params t[] items)
		{
			foreach(var item in items)
				list.Add(item);

			return list;
		}

		public static IList<T> Distinct<T, U>(this IList<T> source, Func<T, U> property)
		{
			var hashSet = new HashSet<U>();
			var items = new List<T>();
			foreach (T item in source)
			{
				// HashSet.Add returns false for a key already seen, so only the first item for
				// each key is kept, in source order.
				if (hashSet.Add(property(item)))
					items.Add(item);
			}
			return items;
		}

		public static void Shuffle<T>(this IList<T> list)
		{
			int n = list.Count;
			while (n > 1)
			{
				n--;
				// k is drawn from 0 to n inclusive, so the element at n may stay where it is;
				// walking n down to 1 gives a Fisher–Yates shuffle.
				int k = rng.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
