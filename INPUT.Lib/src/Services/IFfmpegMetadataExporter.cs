/*
 * Contract for gathering metadata into an ExportableFfmpegMetadata, from either a file or node
 * data, and for exporting node metadata to a save path, with every call asynchronous and
 * cancellable.
 */
namespace INPUT.Lib.Services;

public interface IFfmpegMetadataExporter
{
    Task ExportMetadata(NodeData.BaseInputNodeData nodeData, string savePath, string originalFilePath,
        CancellationToken token);

    /// <summary>
    /// Stream hashing is on by default here; the node-data overload requires the flag before its
    /// progress argument.
    /// </summary>
    Task<Models.ExportableFfmpegMetadata> GetMetadata(FileInfo file, IProgress<ProcessingProgress> progress,
        CancellationToken token, bool includeStreamHash = true);

    Task<Models.ExportableFfmpegMetadata> GetMetadata(NodeData.BaseInputNodeData nodeData, bool includeStreamHash,
        IProgress<ProcessingProgress> progress, CancellationToken token);
}
