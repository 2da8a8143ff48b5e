/*
 * A context that can also asynchronously obtain a batch context.
 */
namespace INPUT.Lib.FileList;

public interface IPipelineContext : IContext
{
    Task<IBatchContext> UseBatchContext ();
}
