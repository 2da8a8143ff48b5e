using System.Collections.Concurrent;
using INPUT.Lib.Utilities;

namespace INPUT.Collections;

/// <summary>
/// Provides a base abstract class for collections that support the safe 
/// observing of concurrently changing collections. The Async Collection
/// asynchronously enumerates an observable collection of type
/// <see cref="ConcurrentCollection{T}"/> in the background before
/// replacing its original value, instead of updating the original
/// collection with each new item.
/// </summary>
/// <typeparam name="T">The generic type for the collection</typeparam>
public abstract class AsyncCollection<T> : ConcurrentCollection<T>
{

    #region - Properties -

    /// <summary>
    /// Gets a readonly <see cref="CancellationManager"/> instance used to
    /// interrupt any currently running asynchronous collection operations.
    /// </summary>
    private CancellationManager Cancellation { get; } = new();

    #endregion

    #region - Constructors -

    protected AsyncCollection() : base(null)
    {
    }

    #endregion

    #region - Methods -

    /// <summary>
    /// Implementations should honour the token so a superseded load stops early.
    /// </summary>
    protected abstract IAsyncEnumerable<T> LoadData(CancellationToken token);

    #endregion
    
    public async Task Refresh()
    {
        // A cancelled load is swallowed so the superseded call finishes quietly and leaves the
        // current contents untouched.
        try
        {
            // Taking the next token here is meant to cancel any earlier load, which then ends
            // through the catch below.
            var token = Cancellation.GetNextToken();
            // ToListAsync gathers every item before ReplaceAll runs, so observers see one swap
            // rather than a list growing item by item.
            var enumerable = await LoadData(token).ToListAsync(token).ConfigureAwait(false);
            ReplaceAll(enumerable);
        }
        catch (OperationCanceledException) { }
    }

}
