using INPUT.Lib.Models;
using INPUT.Models;

namespace INPUT.ViewModels.Nodes.MetadataProviders;

public static class MetadataLoaderExtensions
{
    /// <summary>
    /// Wraps the file and node in a MetadataRequest. WaitForFileHashes keeps its default of true,
    /// so awaiting this also waits for the SHA256 and MD5 hashes.
    /// </summary>
    public static async Task<FfmpegMetadataViewModel> LoadFileMetadata(this IMetadataLoader loader, VideoFileInfo currentFile, BaseInputNode node)
    {
        // ConfigureAwait(false) is fine here because this method only returns the result and
        // touches no UI-bound state.
        FfmpegMetadataViewModel modelForCurrentFile = await loader.LoadFileMetadata(new MetadataRequest(currentFile, node)).ConfigureAwait(false);
        return modelForCurrentFile;
    }
}

/// <summary>
/// Metadata load request envelope. Lets loaders pivot on fields beyond just the file path,
/// e.g. the node type that triggered the load.
/// </summary>
public record MetadataRequest(VideoFileInfo CurrentFile, BaseInputNode Node)
{
    /// <summary>
    /// When true (default), the request blocks until <see cref="VideoFileInfo.SHA256"/>
    /// and <see cref="VideoFileInfo.MD5"/> have been computed.
    /// </summary>
    public bool WaitForFileHashes { get; init; } = true;
}
