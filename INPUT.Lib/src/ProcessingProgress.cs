/*
 * Holds per-item progress values and averages them, counting null entries as zero; e.g. {0.5,
 * null} gives 0.25, while a null or empty dictionary gives 0.
 */
namespace INPUT.Lib;

public record struct ProcessingProgress(IReadOnlyDictionary<FileSystemInfo, double?>? IndividualItemProgress)
{
    public IReadOnlyDictionary<FileSystemInfo, double?>? IndividualItemProgress { get; set; } = IndividualItemProgress;

    public readonly double TotalProgress =>
        IndividualItemProgress is { Count: > 0 } items ? items.Values.Sum(x => x ?? 0) / items.Count : 0;
}
