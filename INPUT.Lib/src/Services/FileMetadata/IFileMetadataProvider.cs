/*
 * Contract for reading a file's metadata from its FileInfo into a FileMetadata value.
 */
namespace INPUT.Lib.Services.FileMetadata;

public interface IFileMetadataProvider
{
    FileMetadata GetFileMetadata(FileInfo fileInfo);
}
