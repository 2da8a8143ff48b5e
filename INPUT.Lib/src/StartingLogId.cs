namespace INPUT.Lib;

/// <remarks>
/// Since log ids need to be unique within their category, we need to make sure
/// that those in our library dont clash with those in other libraries,
/// so we use the log ids from 100000-109999. Each namespace gets
/// its own block of 100 log ids
/// </remarks>
internal static class StartingLogId
{
    /// <summary>
    /// Each block spans 100 ids, so Arguments covers 100500 to 100599. Staying within 109999 limits
    /// the block index to 99.
    /// </summary>
    public const int InputLibStart = 100_000;
    public const int FileList = InputLibStart + 1 * 100;
    public const int Indexing = InputLibStart + 2 * 100;
    public const int Arguments = InputLibStart + 5 * 100;
    public const int Execution = InputLibStart + 10 * 100;
    public const int Steps = InputLibStart + 11 * 100;
}
