/*
 * Service contract with the same metadata lookup signature as the provider interface.
 */
namespace INPUT.Lib.Services.FileMetadata;

public interface IFileMetadataService
{
    FileMetadata GetFileMetadata(FileInfo fileInfo);
}
