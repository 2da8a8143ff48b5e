using CommunityToolkit.Diagnostics;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Enumerable extensions to foreach, enumerate, etc.
/// </summary>
#pragma warning disable S2325 // Methods and properties that don't access instance data should be static
public static class EnumerableMixins
#pragma warning restore S2325 // Methods and properties that don't access instance data should be static
{
    /// <summary>
    /// Adds elements to the end of the collection.
    /// </summary>
    /// <typeparam name="T">The type of element.</typeparam>
    /// <param name="collection">The collection to be added to.</param>
    /// <param name="toAdd">The items to add to the collection.</param>
    /// <exception cref="ArgumentNullException">If any argument is null.</exception>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> toAdd)
    {
        // Items go through Add one by one. On a List<T>, its own AddRange instance method is
        // chosen over this extension.
        ArgumentNullException.ThrowIfNull(collection);
        ArgumentNullException.ThrowIfNull(toAdd);

        foreach (var item in toAdd)
        {
            collection.Add(item);
        }
    }

    /// <summary>
    /// Removes elements from the collection where the predicate is true.
    /// </summary>
    /// <typeparam name="T">The type of elements to remove.</typeparam>
    /// <param name="collection">The collection to remove elements from.</param>
    /// <param name="predicate">The predicate to determine which elements to remove.</param>
    /// <returns>The elements that were removed as a collection of <typeparamref name="T"/>.</returns>
    /// <exception cref="ArgumentNullException">Thrown when any argument is null.</exception>
    public static IList<T> RemoveWhere<T>(this IList<T> collection, Func<T, bool> predicate)
    {
        ArgumentNullException.ThrowIfNull(collection);
        ArgumentNullException.ThrowIfNull(predicate);

        var removed = new List<T>();

        // Walking backwards keeps RemoveAt from shifting indices not yet visited. As a result,
        // removed holds elements in reverse of their original order.
        for (var i = collection.Count - 1; i >= 0; i--)
        {
            var element = collection[i];

            if (predicate(element))
            {
                removed.Add(element);
                collection.RemoveAt(i);
            }
        }

        return removed;
    }

    /// <summary>
    /// Removes all elements from the collection and replaces them with new elements.
    /// </summary>
    /// <typeparam name="T">The type of element to replace.</typeparam>
    /// <param name="collection">The collection to replace elements in.</param>
    /// <param name="values">The values to replace in the collection.</param>
    public static void ReplaceAll<T>(this IList<T> collection, IEnumerable<T> values)
    {
        Guard.IsNotNull(collection);
        Guard.IsNotNull(values);

        // values is enumerated after Clear, so a sequence that reads from collection itself sees
        // it empty.
        collection.Clear();
        collection.AddRange(values);
    }

    /// <summary>
    /// Removes all elements from the collection that are in the specified collection.
    /// </summary>
    /// <typeparam name="T">The type of element to remove.</typeparam>
    /// <param name="collection">The collection to remove the elements in.</param>
    /// <param name="toRemove">The values to remove from the collection.</param>
    public static void RemoveRange<T>(this IList<T> collection, IList<T> toRemove)
    {
        // Each item removes at most the first equal element; duplicates in toRemove remove further
        // copies.
        toRemove.ForEach(x => collection.Remove(x));
    }

    /// <summary>
    /// Iterates over the collection and invoke an action for each item.
    /// </summary>
    /// <typeparam name="T">The type of each item</typeparam>
    /// <param name="collection">The collection to iterate.</param>
    /// <param name="action">The callback to invoke for each item.</param>
    public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
    {
        foreach (var item in collection)
        {
            action(item);
        }
    }

    /// <summary>
    /// Iterates over the collection and invoke an action for each item.
    /// </summary>
    /// <typeparam name="T">The type of each item</typeparam>
    /// <param name="collection">The collection to iterate.</param>
    /// <param name="action">The callback to invoke for each item.</param>
    public static void ForEach<T>(this IEnumerable<T> collection, Action<T, int> action)
    {
        var i = 0;

        foreach (var item in collection)
        {
            // Indexes start at 0 and count items in enumeration order.
            action(item, i++);
        }
    }

    /// <summary>
    /// Iterates over the collection and invoke an action for each item asynchronously.
    /// </summary>
    /// <typeparam name="T">The type of each item</typeparam>
    /// <param name="collection">The collection to iterate.</param>
    /// <param name="action">The callback to invoke for each item.</param>
    public static async Task ForEachAsync<T>(this IEnumerable<T> collection, Func<T, Task> action)
    {
        foreach (var item in collection)
        {
            // Items run one at a time, each awaited before the next starts, and the first fault
            // stops the loop. ConfigureAwait(false) lets continuations resume off the caller's
            // context.
            await action(item).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Gets the index of the first element in the collection that satisfies the predicate.
    /// </summary>
    /// <typeparam name="T">The type of element to search for.</typeparam>
    /// <param name="list">The collection to search.</param>
    /// <param name="predicate">The predicate to use for searching.</param>
    /// <returns>The index of the first element in the collection that satisfies the predicate.</returns>
    /// <remarks>If no element is found, -1 is returned.</remarks>
    public static int IndexOf<T>(this IReadOnlyList<T> list, Func<T, bool> predicate)
    {
        for (var i = 0; i < list.Count; i++)
        {
            var item = list[i];

            if (predicate(item))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Gets the index of the last element in the collection that satisfies the predicate.
    /// </summary>
    /// <typeparam name="T">The type of element to search for.</typeparam>
    /// <param name="list">The collection to search.</param>
    /// <param name="predicate">The predicate to use for searching.</param>
    /// <returns>The index of the last element in the collection that satisfies the predicate.</returns>
    /// <remarks>If no element is found, -1 is returned.</remarks>
    public static int LastIndexOf<T>(this IReadOnlyList<T> list, Func<T, bool> predicate)
    {
        for (var i = list.Count - 1; i >= 0; i--)
        {
            var item = list[i];

            if (predicate(item))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Replaces the first occurrence of <paramref name="current"/> in the collection.
    /// </summary>
    /// <typeparam name="T">The type of element to search for.</typeparam>
    /// <param name="collection">The collection to search.</param>
    /// <param name="current">The element to replace.</param>
    /// <param name="replacement">The element to replace with.</param>
    /// <returns>True if an element was found; false otherwise.</returns>
    public static bool Replace<T>(this IList<T> collection, T current, T replacement)
    {
        // This is IList<T>.IndexOf, which matches by the list's equality, so only the first equal
        // element is replaced.
        var element = collection.IndexOf(current);

        if (element >= 0)
        {
            collection[element] = replacement;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Skips the first <paramref name="count"/> elements of the collection.
    /// </summary>
    /// <typeparam name="T">The type of element to skip.</typeparam>
    /// <param name="source">The collection to adjust.</param>
    /// <param name="count">The count to skip.</param>
    /// <returns>An <see cref="IEnumerable{T}"/> with the specified skip applied.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="source"/> is null.</exception>
    /// <exception cref="ArgumentOutOfRangeException">If <paramref name="count"/> is negative.</exception>
    public static IEnumerable<T> FastSkip<T>(this IList<T> source, int count)
    {
        // These checks run when FastSkip is called rather than when enumeration starts, because
        // the yield sits in a local function.
        ArgumentNullException.ThrowIfNull(source);
        ArgumentOutOfRangeException.ThrowIfNegative(count);
        return Iterator();

        IEnumerable<T> Iterator()
        {
            // Count is read on every step, so changes to source during enumeration are seen. A
            // count past the end gives an empty sequence.
            for (var i = count; i < source.Count; i++)
            {
                yield return source[i];
            }
        }
    }

    /// <summary>
    /// Batches the source sequence into sized buckets.
    /// </summary>
    /// <typeparam name="T">Type of elements in <paramref name="itemsToBatch"/> sequence.</typeparam>
    /// <param name="itemsToBatch">The sequence to batch.</param>
    /// <param name="batchSize">Size of buckets to batch <paramref name="itemsToBatch"/> into.</param>
    /// <returns>A sequence of equally sized buckets containing elements of the source collection.</returns>
    public static IEnumerable<IReadOnlyList<T>> Batch<T>(this IEnumerable<T> itemsToBatch, int batchSize)
    {
        var batchedItems = new List<T>();

        foreach (var item in itemsToBatch)
        {
            // A batchSize of zero or less puts every item in its own batch.
            batchedItems.Add(item);

            if (batchedItems.Count >= batchSize)
            {
                yield return batchedItems;
                // A new list is started so batches already handed out are not changed by later
                // items. Example: 5 items with size 2 give [a,b], [c,d], [e].
                batchedItems = [];
            }
        }

        // The last batch may be smaller than batchSize; an empty source yields nothing.
        if (batchedItems.Count > 0)
        {
            yield return batchedItems;
        }
    }

    /// <summary>
    /// Returns an enumerable sequence that can be used to cancel enumeration of this sequence.
    /// This operation is useful for having a cancellable loop of a sequence that doesn't normally do cancellation.
    /// </summary>
    /// <typeparam name="T">Type of the source sequence.</typeparam>
    /// <param name="source">The source sequence.</param>
    /// <param name="cancellationToken">The cancellation token use to cancel enumeration of the sequence.</param>
    /// <returns>An enumerable sequence that can be used to cancel enumeration of the source sequence.</returns>
    /// <exception cref="OperationCanceledException">Thrown when cancellation is requested by the <paramref name="cancellationToken"/>.</exception>
    public static IEnumerable<T> WithCancellation<T>(this IEnumerable<T> source, CancellationToken cancellationToken)
    {
        foreach (var item in source)
        {
            // Checked after each item is read from source and before it is yielded. An empty
            // source never throws, and nothing runs until enumeration begins.
            cancellationToken.ThrowIfCancellationRequested();
            yield return item;
        }
    }
}
