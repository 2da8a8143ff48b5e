namespace INPUT.Lib.Indexing;

/// <summary>
/// A frame source backed by a saved index file.
/// </summary>
public interface IIndexLoader
{
    bool HasIndexFile { get; }
}
