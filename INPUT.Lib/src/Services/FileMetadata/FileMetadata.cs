namespace INPUT.Lib.Services.FileMetadata;

/// <summary>
/// What a metadata provider knows about a file beyond its media streams: when the recording
/// starts and the name of each stream's channel, in stream order.
/// </summary>
public class FileMetadata
{
    public DateTime? StartDateTime { get; init; }

    public IReadOnlyList<string> StreamNames { get; init; } = [];
}
