/*
 * Typed store with optional keys, an error flag and a Done call; Get is marked MaybeNull, so it
 * may return null.
 */
using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.FileList;

public interface IContext
{
    [return: MaybeNull]
    T Get<T> (object? key = null);

    void Store<T> (T item, object? key = null);
    void Done ();

    Dictionary<object, object> Data { get; }

    void CopyFromContext (IContext context);

    bool HasError { get; set; }
}
