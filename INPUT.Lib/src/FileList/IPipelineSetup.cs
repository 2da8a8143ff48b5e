/*
 * Setup hooks taking either the whole batch context or one pipeline context.
 */
namespace INPUT.Lib.FileList;

public interface IPipelineSetup
{
    void ForAll (IBatchContext batchContext);
    void For (IPipelineContext context);
}
