/*
 * Makes a Lazy<Task<T>> directly awaitable; the first await starts the task.
 */
using System.Runtime.CompilerServices;

namespace INPUT.Utilities;

internal static class LazyMixins
{
    public static TaskAwaiter<T> GetAwaiter<T>(this Lazy<Task<T>> lazy)
        => lazy.Value.GetAwaiter();
}
