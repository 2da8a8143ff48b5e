using INPUT.Lib.NodeData;

namespace INPUT.Lib.CalreroParser.Parsers;

/// <summary>
/// An aggregate format that can turn its grouped files back into one file (used when an aggregate
/// is uploaded); other aggregates are zipped instead.
/// </summary>
public interface IAggregateBuilder
{
    AggregateMediaType MediaType { get; }

    Task<FileInfo> BuildSingleFileAsync(AggregateMediaInfo aggregate, DirectoryInfo outputDirectory, CancellationToken token);
}
