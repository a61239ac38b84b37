/*
 * A List<T> limited to first-in, first-out use: the hiding Add, Insert, Reverse and Sort overloads
 * throw NotSupportedException. Items enter only through Enqueue at the end and leave through
 * Dequeue at the front. These members use new rather than override, so calls made through a
 * List<T> or IList<T> reference still reach the base methods.
 */
using System;
using System.Collections.Generic;

namespace Sellaren
{
	public class ListQueue<T> : List<T>
	{
		public ListQueue()
			: base()
		{
		}

		public new void Add(T item)
		{
			throw new NotSupportedException();
		}

		public new void AddRange(IEnumerable<T> collection)
		{
			throw new NotSupportedException();
		}

		public new void Insert(int index, T item)
		{
			throw new NotSupportedException();
		}

		public new void InsertRange(int index, IEnumerable<T> collection)
		{
			throw new NotSupportedException();
		}

		public new void Reverse()
		{
			throw new NotSupportedException();
		}

		public new void Reverse(int index, int count)
		{
			throw new NotSupportedException();
		}

		public new void Sort()
		{
			throw new NotSupportedException();
		}

		public new void Sort(Comparison<T> comparison)
		{
			throw new NotSupportedException();
		}

		public new void Sort(IComparer<T> comparer)
		{
			throw new NotSupportedException();
		}

		public new void Sort(int index, int count, IComparer<T> comparer)
		{
			throw new NotSupportedException();
		}

		public void Enqueue(T item)
		{
			base.Add(item);
		}

		/// <summary>
		/// Removing index 0 shifts every remaining item down, and on an empty queue both this and
		/// Peek throw ArgumentOutOfRangeException.
		/// </summary>
		public T Dequeue()
		{
			var t = base[0];
			base.RemoveAt(0);
			return t;
		}

		public T Peek()
		{
			return base[0];
		}
	}
}
