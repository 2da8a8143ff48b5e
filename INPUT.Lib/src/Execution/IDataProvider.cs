/*
 * Defines a store of values addressed by an optional key together with a type, plus appending to
 * and removing from stored lists.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.Execution;

public interface IDataProvider
{
    public static IDataProvider Empty { get; } = new EmptyDataProvider();

    bool TryGetData<T>(object? key, [NotNullWhen(true)] out T? value);

    void SetData<T>(object? key, T value);

    void AppendData<T>(object key, T item);

    void RemoveData<T>(object key, Func<T, bool> predicate);
}

/// <summary>
/// Ignores every write and never finds data; IDataProvider.Empty shares one instance for callers
/// that need a provider but no storage.
/// </summary>
internal class EmptyDataProvider : IDataProvider
{
    public bool TryGetData<T>(object? key, [NotNullWhen(true)] out T? value)
    {
        value = default;
        return false;
    }

    public void SetData<T>(object? key, T value)
    {
    }

    public void AppendData<T>(object key, T item)
    {
    }

    public void RemoveData<T>(object key, Func<T, bool> predicate)
    {
    }
}
