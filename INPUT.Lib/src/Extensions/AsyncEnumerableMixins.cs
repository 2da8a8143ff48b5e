using System.Runtime.CompilerServices;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Awaited projections and filters over async sequences that stop when the given token is cancelled.
/// </summary>
public static class AsyncEnumerableMixins
{
    /// <summary>
    /// Awaits the selector for each element in turn, in source order.
    /// </summary>
    public static async IAsyncEnumerable<TResult> SelectAwait<TSource, TResult>(this IAsyncEnumerable<TSource> source, Func<TSource, ValueTask<TResult>> selector, [EnumeratorCancellation] CancellationToken token)
    {
        await foreach (var item in source.WithCancellation(token).ConfigureAwait(false))
        {
            token.ThrowIfCancellationRequested();
            yield return await selector(item).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Awaits the predicate for each element in turn and keeps those it accepts, in source order.
    /// </summary>
    public static async IAsyncEnumerable<TSource> WhereAwait<TSource>(this IAsyncEnumerable<TSource> source, Func<TSource, ValueTask<bool>> predicate, [EnumeratorCancellation] CancellationToken token)
    {
        await foreach (var item in source.WithCancellation(token).ConfigureAwait(false))
        {
            token.ThrowIfCancellationRequested();
            if (await predicate(item).ConfigureAwait(false))
            {
                yield return item;
            }
        }
    }
}
