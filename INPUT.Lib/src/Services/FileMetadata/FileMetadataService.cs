namespace INPUT.Lib.Services.FileMetadata;

/// <summary>
/// Asks each registered provider in turn; the first one that knows the file answers.
/// </summary>
public class FileMetadataService(IEnumerable<IFileMetadataProvider> providers) : IFileMetadataService
{
    private readonly IReadOnlyList<IFileMetadataProvider> _Providers = providers?.ToList() ?? throw new ArgumentNullException(nameof(providers));

    public FileMetadata GetFileMetadata(FileInfo fileInfo)
    {
        foreach (var provider in _Providers)
        {
            if (provider.GetFileMetadata(fileInfo) is { } metadata)
            {
                return metadata;
            }
        }

        return null!;
    }
}
