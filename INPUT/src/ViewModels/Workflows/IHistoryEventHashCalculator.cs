
/*
 * Adds the file of a history event to a hash calculation and returns a ValueTask, which may
 * already be complete when it returns.
 */
namespace INPUT.ViewModels.Workflows;

public interface IHistoryEventHashCalculator
{
    public ValueTask AddFile(HistoryEvent fileRef);
}
