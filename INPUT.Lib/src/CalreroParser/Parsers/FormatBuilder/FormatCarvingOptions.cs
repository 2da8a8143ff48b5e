/*
 * Settings for one carving run, namely scratch directory, leading P-frame flag, progress sink and
 * cancellation.
 */
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

public record FormatCarvingOptions(DirectoryInfo TemporaryDirectory)
{
    public bool DropLeadingPFrames { get; init; } = true;
    public IProgress<ProcessingProgress>? Progress { get; init; }
    public CancellationToken Cancellation { get; init; }
}
