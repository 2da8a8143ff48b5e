using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using INPUT.Lib.Extensions;

namespace INPUT.Lib.Utilities
{

  /// <summary>
  /// Simple Indexed List for faster searching
  /// Indexes need to be manually defined, otherwise they won't be evaluated
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class IndexedList<T> : IList<T>, IReadOnlyList<T>
  {
    /// <summary>
    /// Indexes store positions into this list, so items are never removed or inserted in the
    /// middle, because that would shift every stored position.
    /// </summary>
    private readonly List<T> _BackingList = [];
    private readonly Dictionary<string, IIndex> _Indexes = [];

    // --- Enumerator
    public IEnumerator<T> GetEnumerator()
    {
      return _BackingList.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator() => (_BackingList as IEnumerable).GetEnumerator();

    // --- ICollection interface

    public void Add(T item)
    {
      EnsureCanAdd(item, _BackingList.Count);
      _BackingList.Add(item);
      // Update *all* indexes
      foreach (var kvp in _Indexes)
      {
        // The new item sits at the last position, for example position 3 after a fourth Add.
        kvp.Value.Add(item, _BackingList.Count - 1);
      }
    }

    /// <summary>
    /// Uniqueness is checked only against the given index, and an unknown key throws before
    /// anything is added.
    /// </summary>
    public bool AddUnique(T item, string indexKey)
    {
      var matchingIndexes = GetIndex(indexKey).GetIndexes(item);
      if (matchingIndexes.Any())
      {
        // For a unique index this check has to come first, because adding a duplicate key to the
        // SortedList would throw.
        return false;
      }
      Add(item);
      return true;
    }

    /// <summary>
    /// Each item is added to the indexes as it is appended, so items already added stay indexed if
    /// a later one throws.
    /// </summary>
    public void AddRange(IEnumerable<T> items)
    {
      foreach (var item in items)
      {
        EnsureCanAdd(item, _BackingList.Count);
        _BackingList.Add(item);
        // Update *all* indexes
        foreach (var kvp in _Indexes)
        {
          kvp.Value.Add(item, _BackingList.Count - 1);
        }
      }
    }

    public string AddIndex<TIndex>(Func<T, TIndex> accessor, string indexKey = null)
    {
      ArgumentNullException.ThrowIfNull(accessor);
      return AddIndex(new NonUniqueIndex<TIndex>(accessor), indexKey);
    }

    public string AddUniqueIndex<TIndex>(Func<T, TIndex> accessor, string indexKey = null)
    {
      ArgumentNullException.ThrowIfNull(accessor);
      return AddIndex(new UniqueIndex<TIndex>(accessor), indexKey);
    }

    public void Clear()
    {
      _BackingList.Clear();
      // Update *all* indexes
      foreach (var kvp in _Indexes)
      {
        kvp.Value.Clear();
      }
    }

    public bool Contains(T item)
    {
      return _BackingList.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      _BackingList.CopyTo(array, arrayIndex);
    }

    public void CopyTo(int index, T[] array, int arrayIndex, int count)
    {
      _BackingList.CopyTo(index, array, arrayIndex, count);
    }

    /// <summary>
    /// Removal and insertion would invalidate the stored positions, so these interface members
    /// refuse the operation.
    /// </summary>
    bool ICollection<T>.Remove(T item)
    {
      throw new InvalidOperationException();
    }

    public int Count
    {
      get
      {
        return _BackingList.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public int IndexOf(T item)
    {
      return _BackingList.IndexOf(item);
    }

    /// <summary>
    /// Returns the first position the index holds for the item's key, or -1 when there is none.
    /// </summary>
    public int IndexOf(T item, string indexKey)
    {
      var index = GetIndex(indexKey);
      return index.GetIndexes(item).FirstOrDefault(-1);
    }

    /// <summary>
    /// Allows for matching the index to the value, and offsetting by the given offset
    /// </summary>
    /// <typeparam name="TValue">Matches the value given to the index</typeparam>
    /// <param name="value">The value to match</param>
    /// <param name="indexKey">Index Key</param>
    /// <param name="offset">Optional offset</param>
    /// <returns></returns>
    public int IndexOfValue<TValue>(TValue value, string indexKey, int offset = 0)
    {
      var typedIndex = GetTypedIndex<TValue>(indexKey);

      // The offset is applied in index order, so an offset of 1 gives the item with the next
      // larger key and not the next list position.
      var index = typedIndex.GetIndexesFromValue(value).FirstOrDefault(-1);
      // Apply offset. Need to do it from the backing list, not the index
      if (index >= 0 && offset != 0)
      {
        var iterator = typedIndex.GetIterator(_BackingList);
        // Positions on the first entry with the value, the one found above.
        if (iterator.MoveTo(this[index]))
        {
          // move through the iterator offset times
          if (offset > 0)
          {
            for (var i = 0; i < offset; i++)
            {
              // The move stops at either end of the index, so a large offset lands on the first or
              // last item and does not fail.
              if (!iterator.MoveNext())
              {
                break;
              }
            }
          }
          else
          {
            for (var i = 0; i > offset; i--)
            {
              if (!iterator.MovePrevious())
              {
                break;
              }
            }
          }
          // For a non-unique index, moving past either end resets the iterator and gives -1. A
          // unique index stays on the boundary item instead.
          index = iterator.CurrentIndex;
        }
      }
      return index;
    }

    /// <summary>
    /// Order of enumeration is undefined if T does not implement IComparable,
    /// and IComparer was not specified when initializing the IndexedList
    /// </summary>
    public IEnumerable<T> OrderBy(string indexKey)
    {
      var index = GetIndex(indexKey);
      var iterator = index.GetIterator(_BackingList);
      // An empty index returns an empty sequence, because the first MoveNext from position -1 goes
      // to entry 0.
      if (iterator.MoveNext())
      {
        return iterator.Enumerate(() => iterator.MoveNext());
      }
      return [];
    }

    /// <summary>
    /// Order of enumeration is undefined if T does not implement IComparable
    /// </summary>
    public IEnumerable<T> OrderBy(string indexKey, T startingItem)
    {
      var index = GetIndex(indexKey);
      var iterator = index.GetIterator(_BackingList);
      if (iterator.MoveTo(startingItem))
      {
        return iterator.Enumerate(() => iterator.MoveNext());
      }
      return [];
    }

    /// <summary>
    /// Order of enumeration is undefined if T does not implement IComparable
    /// </summary>
    public IEnumerable<T> OrderByDescending(string indexKey)
    {
      var index = GetIndex(indexKey);
      var iterator = index.GetIterator(_BackingList);
      if (iterator.MoveToLast())
      {
        return iterator.Enumerate(() => iterator.MovePrevious());
      }
      return [];
    }

    /// <summary>
    /// Order of enumeration is undefined if T does not implement IComparable
    /// </summary>
    public IEnumerable<T> OrderByDescending(string indexKey, T startingItem)
    {
      var index = GetIndex(indexKey);
      var iterator = index.GetIterator(_BackingList);
      if (iterator.MoveTo(startingItem))
      {
        // MoveTo lands on the first item with the starting item's key; walking down starts from
        // the last one.
        for (var i = index.GetIndexes(startingItem).Count(); i > 1; i--)
        {
          iterator.MoveNext();
        }
        return iterator.Enumerate(() => iterator.MovePrevious());
      }
      return [];
    }

    void IList<T>.Insert(int index, T item)
    {
      throw new InvalidOperationException();
    }

    void IList<T>.RemoveAt(int index)
    {
      throw new InvalidOperationException();
    }

    public T this[int index]
    {
      get => _BackingList[index];
      // Only the entry for this list position is dropped, so other items with the same key stay
      // indexed.
      set
      {
        // Remove the old item from each index, and add the item to the new index
        EnsureCanAdd(value, index);
        var oldItem = _BackingList[index];
        _BackingList[index] = value;
        foreach (var kvp in _Indexes)
        {
          kvp.Value.Remove(oldItem, index);
          kvp.Value.Add(value, index);
        }
      }
    }


    /// <summary>
    /// Return closest item to the provided value
    /// </summary>
    /// <param name="value"></param>
    /// <param name="indexKey"></param>
    /// <param name="getClosestFunction">Function to return the nearest item from the previous and the next items</param>
    public T GetNearest<TValue>(
      TValue value,
      string indexKey,
      Func<TValue, T, T, T> getClosestFunction
    )
    {
      var typedIndex = GetTypedIndex<TValue>(indexKey);
      // With one entry both positions are the same, and a value beyond either end gives the end
      // item twice.
      var nextPreviousIndexes = typedIndex.GetNextPreviousIndexes(value);
      if (!nextPreviousIndexes.HasValue)
      {
        // Returns default only when the index is empty. Otherwise the caller's function chooses
        // between the two neighbours.
        return default;
      }
      var previousItem = _BackingList[nextPreviousIndexes.Value.previous];
      var nextItem = _BackingList[nextPreviousIndexes.Value.next];
      return getClosestFunction(value, previousItem, nextItem);
    }

    private IIndex<TValue> GetTypedIndex<TValue>(string indexKey)
    {
      if (GetIndex(indexKey) is not IIndex<TValue> typedIndex)
      {
        throw new InvalidOperationException($"The index '{indexKey}' cannot be used with values of type {typeof(TValue).FullName}");
      }
      return typedIndex;
    }

    private void EnsureCanAdd(T item, int index)
    {
      foreach (var kvp in _Indexes)
      {
        if (!kvp.Value.CanAdd(item, index))
        {
          throw new ArgumentException($"An item with the same key already exists in index '{kvp.Key}'", nameof(item));
        }
      }
    }

    private IIndex GetIndex(string indexKey)
    {
      // A blank key is rejected here, while AddIndex replaces a blank key with a generated one.
      if (string.IsNullOrWhiteSpace(indexKey))
      {
        throw new ArgumentNullException(nameof(indexKey));
      }
      if (!_Indexes.TryGetValue(indexKey, out var index))
      {
        throw new ArgumentException($"Could not find index with key {indexKey}", nameof(indexKey));
      }
      return index;
    }


    private string AddIndex(IIndex index, string indexKey)
    {
      if (string.IsNullOrWhiteSpace(indexKey))
      {
        // The generated key is the only way to reach this index, so callers must keep the returned
        // value.
        indexKey = Guid.NewGuid().ToString("N");
      }
      // The existing items are indexed before the index is registered, so it matches the list as
      // soon as it is added.
      for (var i = 0; i < _BackingList.Count; i++)
      {
        index.Add(_BackingList[i], i);
      }
      // A duplicate key throws here, after the new index has already been filled.
      _Indexes.Add(indexKey, index);
      return indexKey;
    }


    private interface IIndex
    {
      IEnumerable<int> GetIndexes(T item);
      void Add(T item, int index);
      void Clear();
      void Remove(T item);
      void Remove(T item, int index);
      bool CanAdd(T item, int index);

      BaseIndexIterator GetIterator(IList<T> sourceList);
    }

    private interface IIndex<in TValue> : IIndex
    {
      IEnumerable<int> GetIndexesFromValue(TValue value);
      (int previous, int next)? GetNextPreviousIndexes(TValue value);
    }

    /// <summary>
    /// Index that ensures that each value is unique
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    private class UniqueIndex<TIndex> : IIndex<TIndex>
    {
      private readonly Func<T, TIndex> _Accessor;
      /// <summary>
      /// Key to list position. A duplicate key throws, which is what makes this index unique.
      /// </summary>
      private readonly SortedList<TIndex, int> _Values;

      public UniqueIndex(Func<T, TIndex> accessor)
      {
        _Accessor = accessor;
        _Values = [];
      }

      public IEnumerable<int> GetIndexes(T item)
      {
        return GetIndexesFromValue(_Accessor(item));
      }

      public IEnumerable<int> GetIndexesFromValue(TIndex value)
      {
        if (_Values.TryGetValue(value, out var index))
        {
          yield return index;
        }
      }

      public (int previous, int next)? GetNextPreviousIndexes(TIndex value)
      {
        if (_Values.Count == 0)
        {
          return null;
        }
        var index = BinarySearchIndexOf(value);
        int nextIndex;
        int previousIndex;
        if (index < 0)
        {
          // value wasnt found, use the bitwise complement of the next larger element
          nextIndex = ~index;
          // Example: with keys 10, 20, 30 a search for 25 returns ~2, so next is position 2 (key
          // 30) and previous is position 1 (key 20).
          previousIndex = ~index - 1;
        }
        else
        {
          previousIndex = index - 1;
          nextIndex = index;
        }
        // Clamping maps values outside the range to the end entries, so index 0 is never given -1.
        previousIndex = previousIndex.Clamp(0, _Values.Count - 1);
        nextIndex = nextIndex.Clamp(0, _Values.Count - 1);

        return (_Values.GetValueAtIndex(previousIndex), _Values.GetValueAtIndex(nextIndex));
      }

      public void Add(T item, int index)
      {
        _Values.Add(_Accessor(item), index);
      }

      public void Clear()
      {
        _Values.Clear();
      }

      public void Remove(T item)
      {
        _Values.Remove(_Accessor(item));
      }

      public void Remove(T item, int index)
      {
        if (_Values.TryGetValue(_Accessor(item), out var existing) && existing == index)
        {
          _Values.Remove(_Accessor(item));
        }
      }

      public bool CanAdd(T item, int index)
      {
        return !_Values.TryGetValue(_Accessor(item), out var existing) || existing == index;
      }

      public BaseIndexIterator GetIterator(IList<T> sourceList)
      {
        return new IndexIterator(sourceList, this);
      }

      // --- End of IIndex implementation ---

      private int BinarySearchIndexOf(TIndex value)
      {
        var comparer = _Values.Comparer;
        var low = 0;
        var high = _Values.Count - 1;
        while (low <= high)
        {
          var mid = low + (high - low) / 2;
          var val = _Values.GetKeyAtIndex(mid);
          var cmp = comparer.Compare(value, val);
          if (cmp == 0)
          {
            return mid;
          }
          if (cmp < 0)
          {
            high = mid - 1;
          }
          else
          {
            low = mid + 1;
          }
        }
        return ~low;
      }

      private class IndexIterator(IList<T> sourceList, UniqueIndex<TIndex> index)
        : BaseIndexIterator(sourceList)
      {
        public override bool MoveTo(T item)
        {
          // This looks up an exact key. An item whose key is not indexed resets the iterator.
          var itemIndex = index._Values.IndexOfKey(index._Accessor(item));
          if (itemIndex >= 0)
          {
            _IndexKeyPosition = itemIndex;
            var value = index._Values.Keys[itemIndex];
            _SourceListPosition = index._Values[value];
            return true;
          }
          Reset();
          return false;
        }

        public override bool MoveToLast()
        {
          if (index._Values.Count == 0)
          {
            Reset();
            return false;
          }
          // The last key is located again by its value, so its position is always Count-1.
          var indexOfLast = index._Values.IndexOfKey(index._Values.Last().Key);
          if (indexOfLast >= 0)
          {
            _IndexKeyPosition = indexOfLast;
            var value = index._Values.Keys.Last();
            _SourceListPosition = index._Values[value];
            return true;
          }
          Reset();
          return false;
        }

        protected override bool Move(int indexPositionOffset)
        {
          var itemIndex = _IndexKeyPosition + indexPositionOffset;
          if ((itemIndex >= 0) && (itemIndex < index._Values.Keys.Count))
          {
            _IndexKeyPosition = itemIndex;
            var value = index._Values.Keys[itemIndex];
            _SourceListPosition = index._Values[value];
            return true;
          }
          // At either end the iterator stays on the current entry, unlike the non-unique iterator,
          // which resets.
          return false;
        }
      }
    }

    /// <summary>
    /// This index can be sorted, X values to return a list of Y items
    /// </summary>
    /// <typeparam name="TIndex"></typeparam>
    private class NonUniqueIndex<TIndex> : IIndex<TIndex>
    {
      /// <summary>
      /// False once an entry arrives out of order. Sorting is then deferred until the next read.
      /// </summary>
      private bool _IsSorted;
      private readonly object _Lock;
      private readonly Func<T, TIndex> _Accessor;
      private readonly List<KeyValuePair<TIndex, int>> _Values;

      public NonUniqueIndex(Func<T, TIndex> accessor)
      {
        _IsSorted = true;
        _Lock = new object();
        _Accessor = accessor;
        _Values = [];
      }

      /// <summary>
      /// https://stackoverflow.com/a/926373
      /// Bulk insertion then sorting afterwards is faster than
      /// inserting one at a time with SortedList
      /// </summary>
      private void EnsureSorted()
      {
        if (_IsSorted)
        {
          return;
        }
        _Values.Sort(KeyComparer.Default);
        _IsSorted = true;
      }

      public IEnumerable<int> GetIndexes(T item)
      {
        return GetIndexesFromValue(_Accessor(item));
      }

      /// <summary>
      /// Because of yield, the lock and the sort run only when enumeration starts, and the lock
      /// stays held until enumeration ends.
      /// </summary>
      public IEnumerable<int> GetIndexesFromValue(TIndex value)
      {
        lock (_Lock)
        {
          EnsureSorted();
          // keysort ensures comparing using keys only
          var kvp = new KeyValuePair<TIndex, int>(value, default);
          // BinarySearch may land anywhere in a run of equal keys, so the loop below steps back to
          // the first one.
          var index = _Values.BinarySearch(kvp, KeyComparer.Default);
          if (index < 0)
          {
            yield break;
          }
          while (index > 0 && KeyComparer.Default.Compare(_Values[index - 1], kvp) == 0)
          {
            index--;
          }
          while (index < _Values.Count && KeyComparer.Default.Compare(_Values[index], kvp) == 0)
          {
            yield return _Values[index].Value;
            index++;
          }
        }
      }

      public (int previous, int next)? GetNextPreviousIndexes(TIndex value)
      {
        lock (_Lock)
        {
          if (_Values.Count == 0)
          {
            return null;
          }
          EnsureSorted();
          // keysort ensures comparing using keys only
          var kvp = new KeyValuePair<TIndex, int>(value, default);
          var index = _Values.BinarySearch(kvp, KeyComparer.Default);
          int nextIndex;
          int previousIndex;
          if (index < 0)
          {
            // value wasnt found, use the bitwise complement of the next larger
            // element
            nextIndex = ~index;
            previousIndex = ~index - 1;
          }
          else
          {
            previousIndex = index - 1;
            nextIndex = index;
          }
          previousIndex = previousIndex.Clamp(0, _Values.Count - 1);
          nextIndex = nextIndex.Clamp(0, _Values.Count - 1);

          // Example: with keys 1, 1, 5 a search for 3 returns ~2, which gives the previous entry
          // at position 1 and the next at position 2.
          return (_Values[previousIndex].Value, _Values[nextIndex].Value);
        }

      }

      public void Add(T item, int index)
      {
        lock (_Lock)
        {
          var kvp = new KeyValuePair<TIndex, int>(_Accessor(item), index);
          // If the final value is lower than the new value, then we have to sort at the end
          if (_Values.Count > 0)
          {
            // One out-of-order append is enough to require a full sort, and an ordered bulk load
            // never sorts.
            _IsSorted = _IsSorted && KeyComparer.Default.Compare(_Values[^1], kvp) <= 0;
          }
          _Values.Add(kvp);
        }
      }

      public void Clear()
      {
        lock (_Lock)
        {
          _Values.Clear();
          // Empty index is always sorted
          _IsSorted = true;
        }
      }

      public void Remove(T item)
      {
        // remove all indexes which match the item
        lock (_Lock)
        {
          var kvp = new KeyValuePair<TIndex, int>(_Accessor(item), default);
          // Removes by key, not by position, so every item sharing the key loses its entry.
          _Values.RemoveAll(x => KeyComparer.Default.Compare(x, kvp) == 0);
        }
      }

      public void Remove(T item, int index)
      {
        lock (_Lock)
        {
          var kvp = new KeyValuePair<TIndex, int>(_Accessor(item), index);
          _Values.RemoveAll(x => x.Value == index && KeyComparer.Default.Compare(x, kvp) == 0);
        }
      }

      public bool CanAdd(T item, int index)
      {
        return true;
      }

      public BaseIndexIterator GetIterator(IList<T> sourceList)
      {
        lock (_Lock)
        {
          EnsureSorted();
          return new IndexIterator(sourceList, this);
        }
      }

      // --- IComparer for key only comparison ---

      private class KeyComparer : IComparer<KeyValuePair<TIndex, int>>
      {
        private static readonly Comparer<TIndex> _Comparer = Comparer<TIndex>.Default;
        public static KeyComparer Default { get; } = new KeyComparer();
        public int Compare(KeyValuePair<TIndex, int> x, KeyValuePair<TIndex, int> y)
        {
          return _Comparer.Compare(x.Key, y.Key);
        }
      }

      // --- End of IIndex implementation ---

      private class IndexIterator(IList<T> sourceList, NonUniqueIndex<TIndex> index)
        : BaseIndexIterator(sourceList)
      {
        public override bool MoveTo(T item)
        {
          // keysort ensures comparing using keys only
          var kvp = new KeyValuePair<TIndex, int>(index._Accessor(item), default);
          // BinarySearch may land anywhere in a run of equal keys, so the loop below steps back to
          // the first one. The iterator also reads the entries without taking the lock.
          var itemIndex = index._Values.BinarySearch(kvp, KeyComparer.Default);
          if (itemIndex >= 0)
          {
            while (itemIndex > 0 && KeyComparer.Default.Compare(index._Values[itemIndex - 1], kvp) == 0)
            {
              itemIndex--;
            }
            _IndexKeyPosition = itemIndex;
            _SourceListPosition = index._Values[itemIndex].Value;
            return true;
          }
          Reset();
          return false;
        }

        public override bool MoveToLast()
        {
          if (index._Values.Count == 0)
          {
            Reset();
            return false;
          }
          // IndexOf compares both key and position, which pairs are unique, so this is the last
          // position.
          var indexOfLast = index._Values.IndexOf(index._Values.Last());
          if (indexOfLast >= 0)
          {
            _IndexKeyPosition = indexOfLast;
            _SourceListPosition = index._Values[indexOfLast].Value;
            return true;
          }
          Reset();
          return false;
        }

        protected override bool Move(int indexPositionOffset)
        {
          var itemIndex = _IndexKeyPosition + indexPositionOffset;
          if (itemIndex >= 0 && itemIndex < index._Values.Count)
          {
            _IndexKeyPosition = itemIndex;
            _SourceListPosition = index._Values[itemIndex].Value;
            return true;
          }
          Reset();
          return false;
        }
      }
    }


    // --- IndexIterator ---

    private abstract class BaseIndexIterator(IList<T> sourceList)
    {
      private readonly IList<T> _SourceList = sourceList;
      /// <summary>
      /// Both positions start at -1, meaning the iterator is not placed on any entry.
      /// </summary>
      protected int _SourceListPosition = -1;
      protected int _IndexKeyPosition = -1;


      // --- Abstract implementation ---

      public abstract bool MoveTo(T item);
      public abstract bool MoveToLast();
      protected abstract bool Move(int indexPositionOffset);


      // --- Implementation ---


      public bool MovePrevious()
      {
        return Move(-1);
      }

      public bool MoveNext()
      {
        return Move(1);
      }

      protected void Reset()
      {
        _SourceListPosition = -1;
        _IndexKeyPosition = -1;
      }

      public int CurrentIndex
      {
        get
        {
          // A position past the end of the source list is reported as -1 rather than throwing.
          if (
            (_SourceListPosition < 0) ||
            (_SourceListPosition >= _SourceList.Count)
          )
          {
            return -1;
          }
          return _SourceListPosition;
        }
      }

      /// <summary>
      /// The current item is yielded before the first move, so the caller must position the
      /// iterator first. Positions of -1 are skipped.
      /// </summary>
      public IEnumerable<T> Enumerate(Func<bool> @continue)
      {
        do
        {
          var index = CurrentIndex;
          if (index != -1)
          {
            yield return _SourceList[index];
          }
        } while (@continue());
      }

    }

  }

  public static class IndexedListExt
  {
    /// <summary>
    /// Find an item in the list matching the index
    /// An offset can be provided, which will return a different item after the index value is found
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="list"></param>
    /// <param name="indexValue"></param>
    /// <param name="indexKey"></param>
    /// <param name="offset"></param>
    public static T ValueAt<TValue, T>(
      this IndexedList<T> list,
      TValue indexValue,
      string indexKey,
      int offset = 0
    ) where T : class
    {
      var index = list.IndexOfValue(indexValue, indexKey, offset);
      return index >= 0 ? list[index] : default;
    }


  }

}
