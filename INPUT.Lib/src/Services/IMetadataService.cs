using Norderio.Ffmpeg.Sources;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.Models;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Services;

/// <summary>
/// GetMetadataWithCodecAsync has a default body built on GetMetadataAsync, so implementers need
/// only supply the other two members.
/// </summary>
public interface IMetadataService
{
    /// <summary>
    /// Gets the decoded data hash for a single stream via ffmpeg md5.
    /// </summary>
    /// <param name="file">The file to hash</param>
    /// <param name="streamIndex">The stream index of the stream to hash</param>
    /// <param name="forceInputCodec">The codec to attempt to force</param>
    /// <param name="progress">The progress. This is only reporting on the whole file progress, not the stream itself</param>
    /// <param name="token">The cancellation token source</param>
    /// <returns>The stream md5 hash</returns>
    Task<string> GetStreamHash(string file, int streamIndex, ForceInputCodec forceInputCodec, IProgress<ProcessingProgress> progress,
        CancellationToken token);

    /// <summary>
    /// Get the metadata for a given input source.
    /// </summary>
    /// <param name="input">The input source to scan.</param>
    /// <returns>The paths metadata.</returns>
    Task<FfmpegMetadata> GetMetadataAsync(IInputSource input);

    /// <summary>
    /// Get the metadata for a given file forcing ffmpeg to try and decode it with a certain codec.
    /// </summary>
    /// <param name="file">The file to scan.</param>
    /// <param name="codec">The codec to pass to ffmpeg.</param>
    /// <returns>The paths metadata.</returns>
    Task<FfmpegMetadata> GetMetadataWithCodecAsync(string file, ForceInputCodec codec)
    {
        // A path TryGetInfo rejects, or one that is a directory, yields a completed task with a
        // null result despite the non-nullable return type, so callers must check for null.
        return PathHelper.TryGetInfo(file, out FileSystemInfo? pathInfo) && pathInfo is FileInfo fileInfo
            ? GetMetadataAsync(new FileInputFormat(fileInfo, codec.GetValue()))
            : Task.FromResult<FfmpegMetadata>(null!);
    }
}
