namespace INPUT.Lib.FileList;

/// <summary>
/// The context shared by every item of one pipeline run. Disposing it releases the batch lock.
/// </summary>
public interface IBatchContext : IContext, IDisposable
{
    bool DoneProcessing { get; }
}
