/*
 * Gives its own versions of common sequence queries, built on foreach alone. Where, Select, Concat
 * and Cast are iterators, so they run only when enumerated, and again on each enumeration. The
 * others walk the source at once. Count with a predicate and Contains are built from Where and
 * IndexOf.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace peldador.Utils
{
	/// <summary>
	/// Query helpers over sequences. First with a predicate gives the default value when nothing
	/// matches; First without one throws on an empty sequence.
	/// </summary>
	public static class IEnumerableExtensions
	{
		public static IEnumerable<T> Empty<T>()
		{
			return new T[0];
		}

		public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Predicate<T> predicate)
		{
			foreach (T item in source)
			{
				if (predicate(item))
				{
					yield return item;
				}
			}
		}

		public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			foreach (T item in source)
			{
				yield return selector(item);
			}
		}

		public static T First<T>(this IEnumerable<T> source)
		{
			foreach (T item in source)
			{
				return item;
			}

			// Only an empty source reaches this. A first item equal to the default value is still
			// returned above.
			throw new InvalidOperationException("The sequence is empty.");
		}

		public static T First<T>(this IEnumerable<T> source, Predicate<T> predicate)
		{
			foreach (T item in source)
			{
				if (predicate(item))
				{
					return item;
				}
			}

			return default(T);
		}

		public static T FirstOrDefault<T>(this IEnumerable<T> source)
		{
			foreach (T item in source)
			{
				return item;
			}

			return default(T);
		}

		public static T[] ToArray<T>(this IEnumerable<T> source)
		{
			// Copies through a List, so later changes to the source do not show in the returned
			// array.
			return new List<T>(source).ToArray();
		}

		public static int Count<T>(this IEnumerable<T> source)
		{
			int count = 0;
			foreach (T item in source)
			{
				count++;
			}

			return count;
		}

		public static int Count<T>(this IEnumerable<T> source, Predicate<T> predicate)
		{
			return source.Where(predicate).Count();
		}

		public static IEnumerable<T> Concat<T>(this IEnumerable<T> first, IEnumerable<T> second)
		{
			foreach (T item in first)
			{
				yield return item;
			}

			foreach (T item in second)
			{
				yield return item;
			}
		}

		public static IEnumerable<T> Cast<T>(this IEnumerable source)
		{
			foreach (object item in source)
			{
				// Each item is cast when it is reached, so a wrong item throws only when the
				// enumeration gets to it.
				yield return (T)item;
			}
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
			{
				action(item);
			}
		}

		/// <summary>
		/// Index of the first item equal to value, or -1.
		/// </summary>
		public static int IndexOf<T>(this IEnumerable<T> source, T value)
		{
			int index = 0;
			foreach (T item in source)
			{
				// Uses default equality, so null finds a null item. For {4, 7, 7} and 7, the first
				// match gives 1.
				if (EqualityComparer<T>.Default.Equals(item, value))
				{
					return index;
				}

				index++;
			}

			return -1;
		}

		public static bool Contains<T>(this T[] source, T value)
		{
			return source.IndexOf(value) >= 0;
		}
	}
}
