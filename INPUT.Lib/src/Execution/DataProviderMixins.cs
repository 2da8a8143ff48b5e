/*
 * Lets callers store and fetch data by type alone, passing a null key so the value is found by its
 * type only.
 */
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.Execution;

public static class DataProviderMixins
{
    public static bool TryGetData<T>(this IDataProvider provider, [NotNullWhen(true)] out T? value)
    {
        return provider.TryGetData(key: null, out value);
    }

    public static void SetData<T>(this IDataProvider provider, T value)
    {
        provider.SetData(key: null, value);
    }
}
