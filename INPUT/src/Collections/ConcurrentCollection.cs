/*
 * Wraps a List<T> behind a recursive ReaderWriterLockSlim so several threads can read and change
 * it, and raises property and CollectionChanged notifications after each change. Readers take the
 * read lock and writers take the write lock. Notifications are raised while the write lock is
 * still held, so a handler that runs on the changing thread sees the list exactly as the change
 * left it. Each CollectionChanged handler remembers the SynchronizationContext of the thread that
 * subscribed it, and is posted there when the raise comes from another context. InitCollectionSync
 * hands the same lock to WPF binding, so views read the list under it.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib.Extensions;

namespace INPUT.Collections;

[DebuggerDisplay("Count = {" + nameof(Count) + "}")]
public class ConcurrentCollection<T> : ObservableObject, IList<T>, IList, IReadOnlyList<T>, INotifyCollectionChanged
{
    public new event NotifyCollectionChangedEventHandler? CollectionChanged
    {
        // Handlers go into ContextChanged, which is created on the first subscription; a remove
        // before any subscription does nothing.
        add => (ContextChanged ??= new ContextCollectionChanged()).Add(value);
        remove => ContextChanged?.Remove(value);
    }

    public T this[int index]
    {
        get
        {
            using ReaderLock _ = new(Lock);

            return this.Items[index];
        }
        set
        {
            // Every mutator checks reentrancy before locking: a handler running synchronously
            // inside a notification still holds the write lock, and its change is refused when
            // other handlers are subscribed.
            CheckReentrancy();

            using WriterLock _ = new(Lock);

            // The old item is read first because the Replace event carries it; an out-of-range
            // index throws here, before anything is raised.
            T item = this.Items[index];
            this.Items[index] = value;

            // A replace leaves Count unchanged, so only the indexer notification is raised.
            OnIndexerPropertyChanged();
            OnCollectionChanged(NotifyCollectionChangedAction.Replace, item, value, index);
        }
    }

    public int Count
    {
        get
        {
            using ReaderLock _ = new(Lock);

            return this.Items.Count;
        }
    }

    public void Add(T item)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // The new item lands at the old Count: with 3 items, it goes to index 3.
        int index = this.Items.Count;
        this.Items.Add(item);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(NotifyCollectionChangedAction.Add, item, index);
    }

    public void AddRange(IEnumerable<T> items)
    {
        // The source is materialized before locking, so it is not enumerated under the write lock,
        // and an empty source returns without raising anything.
        List<T> list = items.ToList();

        if (list.Count == 0) return;

        CheckReentrancy();

        using WriterLock _ = new(Lock);

        this.Items.AddRange(list);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        // One Reset covers the whole batch, so listeners re-read the list instead of getting one
        // event per item.
        OnCollectionChanged(ResetCollectionChanged);
    }

    /// <summary>
    /// The list of removed items is discarded here.
    /// </summary>
    void ICollection<T>.Clear() =>
        this.Clear();

    public IReadOnlyList<T> Clear()
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // The old list is returned as it is, not copied, and a fresh list replaces it, so later
        // changes never touch what the caller received.
        List<T> items = this.Items;
        this.Items = [];

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(ResetCollectionChanged);
        return items;
    }

    public bool Contains(T item)
    {
        using ReaderLock _ = new(Lock);

        return this.Items.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        using ReaderLock _ = new(Lock);

        this.Items.CopyTo(array, arrayIndex);
    }

    public int IndexOf(T item)
    {
        using ReaderLock _ = new(Lock);

        return this.Items.IndexOf(item);
    }

    public void Insert(int index, T item)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        this.Items.Insert(index, item);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(NotifyCollectionChangedAction.Add, item, index);
    }

    public void InsertRange(int index, IEnumerable<T> items)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // Unlike AddRange, an empty source still raises all three notifications. An index equal to
        // Count appends.
        List<T> list = items.ToList();

        this.Items.InsertRange(index, list);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(ResetCollectionChanged);
    }

    public bool Remove(T item)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // The search and the removal share one write lock, so no other thread can shift the index
        // between them. RemoveAt re-enters the lock, which the recursion policy allows.
        int index = this.Items.IndexOf(item);

        if (index < 0) return false;

        RemoveAt(index);

        return true;
    }

    public void RemoveAt(int index)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // The upper bound is exclusive: with Count 3, index 3 throws ArgumentOutOfRangeException
        // before anything is removed.
        Guard.IsInRange(index, 0, this.Items.Count);

        T item = this.Items[index];
        this.Items.RemoveAt(index);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
    }

    public void Move(int oldIndex, int newIndex)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // The indexer takes the read lock while this thread holds the write lock, which the
        // recursion policy allows.
        T item = this[oldIndex];

        this.Items.RemoveAt(oldIndex);
        // newIndex counts positions after the removal: [a,b,c,d] with Move(0,2) becomes [b,c,d],
        // then [b,c,a,d].
        this.Items.Insert(newIndex, item);

        OnIndexerPropertyChanged();
        OnCollectionChanged(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex);
    }

    public void ReplaceRange(T item, IEnumerable<T> items)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // Only the first occurrence is replaced: [a,b,c] with ReplaceRange(b,[x,y]) gives
        // [a,x,y,c]. An empty sequence just removes b.
        int index = this.Items.IndexOf(item);

        if (index < 0)
        {
            // An item that is not found means the sequence is appended through AddRange, which
            // re-enters the locks.
            AddRange(items);
            return;
        }

        List<T> currentItems = this.Items;
        List<T> list = items.ToList();

        currentItems.RemoveAt(index);

        currentItems.InsertRange(index, list);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(ResetCollectionChanged);
    }

    public void ReplaceAll(IEnumerable<T> items)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        // The list is cleared in place and refilled while the write lock is held, so readers never
        // see it half empty. Reset is raised even when nothing changed.
        this.Items.Clear();
        this.Items.AddRange(items);

        OnCountPropertyChanged();
        OnIndexerPropertyChanged();
        OnCollectionChanged(ResetCollectionChanged);
    }

    object? IList.this[int index]
    {
        get => this[index];
        // A value that is not a T makes the cast throw before any lock is taken.
        set => this[index] = (T)value!;
    }

    bool IList.IsFixedSize => false;

    bool IList.IsReadOnly => false;

    int IList.Add(object? value)
    {
        CheckReentrancy();

        using WriterLock _ = new(Lock);

        this.Add((T)value!);
        // The write lock spans both Add and Count, so no other thread can add between them, and
        // Count - 1 is the new item's index.
        return this.Count - 1;
    }

    void IList.Clear() =>
        this.Clear();

    bool IList.Contains(object? value) =>
        this.Contains((T)value!);

    int IList.IndexOf(object? value) =>
        this.IndexOf((T)value!);

    void IList.Insert(int index, object? value) =>
        this.Insert(index, (T)value!);

    void IList.Remove(object? value) =>
        this.Remove((T)value!);

    public bool IsReadOnly => false;

    int ICollection.Count => this.Count;

    bool ICollection.IsSynchronized => false;

    /// <summary>
    /// This object is separate from Lock, so locking it does not exclude the members here.
    /// </summary>
    object ICollection.SyncRoot { get; } = new object();

    void ICollection.CopyTo(Array array, int index)
    {
        using ReaderLock _ = new(Lock);

        ((ICollection)this.Items).CopyTo(array, index);
    }

    void IList.RemoveAt(int index) =>
        this.RemoveAt(index);

    IEnumerator IEnumerable.GetEnumerator() =>
        this.GetEnumerator();

    private void OnCountPropertyChanged() =>
        OnPropertyChanged(CountPropertyChanged);

    private void OnIndexerPropertyChanged() =>
        OnPropertyChanged(IndexerPropertyChanged);

    private void OnCollectionChanged(NotifyCollectionChangedAction action, object? item, int index) =>
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index));

    private void OnCollectionChanged(NotifyCollectionChangedAction action, object? item, int index, int oldIndex) =>
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index, oldIndex));

    /// <summary>
    /// The parameters take the old item first, but the Replace constructor takes the new item
    /// first, hence the swapped order.
    /// </summary>
    private void OnCollectionChanged(NotifyCollectionChangedAction action, object? oldItem, object? newItem, int index) =>
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, newItem, oldItem, index));

    private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        // With no handlers subscribed, nothing is raised and the counter stays untouched.
        if (ContextChanged is { } ce && ce.Callbacks is { Count: > 0 })
        {
            // The finally block keeps the count balanced when a handler throws.
            _ReentrancyCount++;
            try
            {
                ce.Invoke(this, e);
            }
            finally
            {
                _ReentrancyCount--;
            }
        }
    }

    private void CheckReentrancy()
    {
        // The counter is per instance, but IsWriteLockHeld is per thread. Only a thread inside the
        // raise path is refused; other threads just wait for the lock. With a single handler, its
        // change is allowed and re-enters the write lock.
        long _ReentrancyCount = this._ReentrancyCount;

        if (_ReentrancyCount > 0 && Lock.IsWriteLockHeld)
        {
            if (ContextChanged is { } ce && ce.Callbacks.Count > 1)
            {
                throw new InvalidOperationException("Cannot change collection with reentrancy; multiple event handlers are subscribed to CollectionChanged");
            }
        }
    }

    /// <summary>
    /// The constructor enters the lock and Dispose exits it, so a using scope releases the lock
    /// even on exceptions.
    /// </summary>
    private readonly struct ReaderLock : IDisposable
    {
        public ReaderLock(ReaderWriterLockSlim @lock)
        {
            @lock.EnterReadLock();
            // The lock is stored only after entering succeeds, so a failed enter leaves nothing to
            // release.
            this.Lock = @lock;
        }

        private ReaderWriterLockSlim Lock { get; }
        public void Dispose() => this.Lock.ExitReadLock();
    }

    private readonly struct WriterLock : IDisposable
    {
        public WriterLock(ReaderWriterLockSlim @lock)
        {
            @lock.EnterWriteLock();
            this.Lock = @lock;
        }

        private ReaderWriterLockSlim Lock { get; }
        public void Dispose() => this.Lock.ExitWriteLock();
    }

    private class ContextCollectionChanged
    {
        public List<(SynchronizationContext? , NotifyCollectionChangedEventHandler)> Callbacks { get; } = new(2);

        public void Add(NotifyCollectionChangedEventHandler? callback)
        {
            if (callback is null) return;

            lock (this.Callbacks)
            {
                // The context of the subscribing thread is captured. A thread without one stores
                // null, and that handler runs on whichever thread raises. Adding the same handler
                // twice stores two entries.
                this.Callbacks.Add((SynchronizationContext.Current, callback));
            }
        }

        public void Remove(NotifyCollectionChangedEventHandler? callback)
        {
            if (callback is null) return;

            lock (this.Callbacks)
            {
                // Reverse iteration because we're likely to remove the most recent addition
                // first during cleanup to deregister handlers.
                for (int i = this.Callbacks.Count - 1; i >= 0; i--)
                {
                    // Only the last matching entry is removed, so a handler added twice needs two
                    // removals.
                    if (this.Callbacks[i].Item2.Equals(callback))
                    {
                        this.Callbacks.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public void Invoke(object sender, NotifyCollectionChangedEventArgs args)
        {
            (SynchronizationContext?, NotifyCollectionChangedEventHandler)[] callbacks;

            lock (this.Callbacks)
            {
                // The lock covers only the copy, so handlers can subscribe or unsubscribe during a
                // raise without changing this one.
                callbacks = this.Callbacks.ToArray();
            }

            // Handlers are grouped by context, so each context gets one post that runs its
            // handlers in subscription order. All null-context handlers form one group.
            callbacks
                .GroupBy(x => x.Item1, x => x.Item2)
                .ForEach(g =>
                {
                    Post(g.Key, g);
                });

            void Post(SynchronizationContext? context, IEnumerable<NotifyCollectionChangedEventHandler> l)
            {
                // Posted handlers run later, after the write lock is released and maybe after
                // further changes, so reentrancy checks no longer apply to them. A null or current
                // context runs its handlers synchronously, under the write lock.
                if (context is not null && context != SynchronizationContext.Current)
                    context.Post(_ => Invoke(l), null);
                else
                    Invoke(l);
            }

            void Invoke(IEnumerable<NotifyCollectionChangedEventHandler> l)
            {
                foreach (var callback in l)
                    callback(sender, args);
            }
        }
    }

    /// <summary>
    /// One set of event args per closed generic type is shared by every instance. "Item[]" is the
    /// property name that WPF bindings watch for indexer changes.
    /// </summary>
    static ConcurrentCollection()
    {
        CountPropertyChanged = new PropertyChangedEventArgs(nameof(Count));
        IndexerPropertyChanged = new PropertyChangedEventArgs("Item[]");
        ResetCollectionChanged = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
    }

    private static PropertyChangedEventArgs CountPropertyChanged { get; }

    private static PropertyChangedEventArgs IndexerPropertyChanged { get; }

    private static NotifyCollectionChangedEventArgs ResetCollectionChanged { get; }

    /// <summary>
    /// The counter is above zero only while handlers are being raised.
    /// </summary>
    private long _ReentrancyCount;

    public ConcurrentCollection() { }

    /// <summary>
    /// The items are copied into a new list; null leaves the collection empty.
    /// </summary>
    public ConcurrentCollection(IEnumerable<T>? collection) { if (collection is not null) Items = [.. collection]; }

    private List<T> Items { get; set; } = [];

    /// <summary>
    /// Recursion is required: Remove calls RemoveAt, Move uses the indexer, IList.Add calls Add and
    /// Count, ReplaceRange calls AddRange, and synchronous handlers may read the list.
    /// </summary>
    private ReaderWriterLockSlim Lock { get; } = new(LockRecursionPolicy.SupportsRecursion);

    private ContextCollectionChanged? ContextChanged { get; set; }

    /// <summary>
    /// This is an iterator, so on the first MoveNext the items are copied under the read lock, and
    /// the copy is then enumerated without holding the lock. The count is captured once at the start.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        T[] items;
        using (ReaderLock _ = new(Lock))
            items = this.Items.ToArray();

        int count = items.Length;

        // Because the loop walks a snapshot, changes made during enumeration neither show up nor
        // throw.
        for (int i = 0; i < count; i++)
        {
            yield return items[i];
        }
    }

    internal static void InitCollectionSync(ConcurrentCollection<T> collection)
    {
        // Registration must happen on the dispatcher thread, so other threads block in Invoke
        // until it is done. Without an Application, registration happens on the calling thread.
        if (Application.Current?.Dispatcher is { } dispatcher && !dispatcher.CheckAccess())
        {
            dispatcher.Invoke(() => InitCollectionSync(collection));
            return;
        }

        // WPF calls this callback around each access to the collection, passing the lock as
        // context and whether it needs write access. The lambda is static, so the lock travels as
        // context instead of being captured.
        BindingOperations.EnableCollectionSynchronization(collection, collection.Lock, static (_, context, action, write) =>
        {
            var @lock = (ReaderWriterLockSlim)context;
            using IDisposable? scope = write ? new WriterLock(@lock) : new ReaderLock(@lock);
            // The action runs while the chosen lock is held; disposing the boxed scope afterwards
            // releases it.
            action();
        });
    }
}
