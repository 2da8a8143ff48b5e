/*
 * Turns an aggregator result into file group nodes that are streamed asynchronously.
 */
using INPUT.Lib.CalreroParser;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.FileList;

public interface IAggregatorResultConverter
{
    public IAsyncEnumerable<FileGroupInputNode> ToGroups(AggregatorResult result);
}
