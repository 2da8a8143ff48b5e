using INPUT.Lib.Models;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Represents metadata extensions for <see cref="FfmpegMetadata"/>.
/// </summary>
public static class FfmpegMetadataMixins
{
    /// <summary>
    /// Determines if metadata represents a multi-track file.
    /// </summary>
    /// <param name="metadata">The metadata to inspect.</param>
    /// <returns>Returns <c>true</c> if file is determined to have multiple tracks; otherwise <c>false</c>.</returns>
    public static bool IsMultiTrackFile(this FfmpegMetadata metadata)
    {
        if (metadata.Streams is null)
        {
            return false;
        }

        // Any stream that is neither video nor audio makes the file multi-track.
        if (metadata.Streams.Any(x => !x.IsVideo && !x.IsAudio))
        {
            return true;
        }

        if (metadata.Streams.Count <= 2)
        {
            return metadata.Streams.Count == 2 && metadata.Streams.Count(s => s.IsVideo) > 1 || metadata.Streams.Count(s => s.IsAudio) > 1;
        }

        // More than two streams always count as multi-track.
        return true;
    }

    /// <summary>
    /// Performs a basic validation on the <see cref="FfmpegMetadata"/>.
    /// </summary>
    /// <param name="metadata">The metadata to check.</param>
    /// <returns><c>True</c> if valid; otherwise <c>false</c>.</returns>
    public static bool IsValid([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] this FfmpegMetadata? metadata)
    {
        // Needs at least one stream. If any stream is video, at least one video stream must have
        // non-zero width and height, while audio-only metadata passes.
        return metadata?.Streams is { Count: > 0 } &&
            (metadata.Streams.All(x => x.Types != StreamTypes.Video) ||
            metadata.Streams.Any(x => x is { Types: StreamTypes.Video, Width: not 0, Height: not 0 }));
    }
}
