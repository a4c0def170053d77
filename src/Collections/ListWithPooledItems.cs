/*
 * List whose items are reused: _elements holds every instance made, the first Count are live and
 * the rest form a pool. Add hands out a pooled instance before creating one and does not reset it,
 * so callers must set its fields. Removal moves items into the pool and passes each to OnRemove;
 * TrimPool drops the pool so those instances can be collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public class ListWithPooledItems <T> : IEnumerable<T> where T:new()
	{
		private List<T> _elements = new List<T>();

		public Action<T> OnRemove= null;


		public int Count { get; private set; }

		public T Add()
		{
			if (Count >= _elements.Count)
			{
				_elements.Add(Activator.CreateInstance<T>());
			}

			return _elements[Count++];
		}


        public T this[int index]
		{
			get
			{
				if (index >= 0 && index < Count)
				{
					return _elements[index];
				}

				throw new IndexOutOfRangeException();
			}
		}

		public void RemoveAt(int i)
		{
			RemoveRange(i, 1);
		}

		public void RemoveRange(int index, int count)
		{
			if (index >= 0 && ((index + count) <= Count)) { }
			else throw new IndexOutOfRangeException();

			// Rotates the removed items behind the survivors, so the tail calls below see them and
			// later Adds hand them out again.
			_elements.Reverse(index, count);
			// With A B C D E live, RemoveRange(1, 2) gives A C B D E, then A C B E D, then A D E B
			// C: survivors A D E, pooled B C.
			_elements.Reverse(index + count, Count - index - count);
			_elements.Reverse(index, Count - index);

			if (OnRemove != null)
			{
				// The removed items now sit just below the old Count, so OnRemove sees them before
				// Count shrinks.
				for (var e = (Count - count); e < Count; e++)
				{
					OnRemove.Invoke(_elements[e]);
				}
			}

			Count -= count;
        }


		public void Clear()
		{
			RemoveRange(0, Count);
        }



		public void TrimPool()
		{
			_elements.RemoveRange(Count, _elements.Count - Count);
        }

		public Enumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		public struct Enumerator : IEnumerator<T>
		{
			private readonly ListWithPooledItems<T> _list;
			private int _index;

			public T Current { get; private set; }

			object IEnumerator.Current { get => Current;
            }

			internal Enumerator(ListWithPooledItems<T> list)
			{
				_list = list;
				_index = 0;
				Current = default;
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				var localList = _list;

				// Count is read on each step, so items added during a loop are visited.
				if (_index < localList.Count)
				{
					Current = localList._elements[_index];
                    _index++;
					return true;
				}

				_index = _list.Count + 1;
				return false;
			}

			public void Reset() => throw new NotSupportedException();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return GetEnumerator();
        }

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
