/*
 * Lets callers enumerate a possibly null sequence, yielding nothing instead of throwing when the
 * source is null.
 */
using System.Collections.Generic;

namespace Elsavel
{
	public static class IEnumerableExtension
	{
		public static IEnumerable<T> Safe<T>(this IEnumerable<T> source)
		{
			if (source == null)
			{
				yield break;
			}

			foreach (var item in source)
			{
				yield return item;
			}
		}
	}
}
