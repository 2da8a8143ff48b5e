/*
 * Loads metadata view models: file metadata from a request and metadata for unknown file nodes
 * asynchronously, and general and location metadata for a node's current file synchronously. Only
 * the general metadata result is non-nullable.
 */
using INPUT.Lib.Models;
using INPUT.Models;

namespace INPUT.ViewModels.Nodes.MetadataProviders;

public interface IMetadataLoader
{
    Task<FfmpegMetadataViewModel?> LoadFileMetadata(MetadataRequest request);

    FfmpegMetadataViewModel LoadGeneralMetadata(VideoFileInfo currentFile, BaseInputNode node);

    FfmpegMetadataViewModel? LoadLocationMetadata(VideoFileInfo currentFile, BaseInputNode node);

    Task<FfmpegMetadataViewModel?> LoadUnknownFileMetaData(FileInputNode node);
}
