/*
 * Asynchronously loads a given index, observing the cancellation token.
 */
namespace INPUT.Lib.Indexing;

public interface IIndexMemoryManager
{
    Task LoadAsync (IIndex index, CancellationToken token);
}
