/*
 * Picks the frame a player should seek to. The requested frame is first snapped to the nearest
 * indexed frame, then moved by the offset, then walked back to the key frame before it.
 * GetSeekFrame falls back to the stream's first frame when no key frame is found, and logs each
 * fallback step.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing;

public class KeyFrameProvider(ILogger<KeyFrameProvider> logger) : IKeyFrameProvider
{
    private readonly ILogger<KeyFrameProvider> _Logger = logger ?? throw new ArgumentNullException(nameof(logger));

    public async Task<Frame?> GetKeyFrame(KeyFrameRequest request, CancellationToken token)
    {
        var (index, from, offset, seekMode) = request;
        if (from == null || index is null)
        {
            return null;
        }
        // Snapping first means the offset counts from a frame the index knows about; if none is
        // near, the given frame is used as is.
        Frame? currentFrame = index.GetNearestFrame(from);
        if (currentFrame != null)
        {
            from = currentFrame;
        }
        Frame? sought = await index.GetFrame(from, offset, seekMode, token).ConfigureAwait(false);
        // If the step by offset finds nothing, the key frame search starts from the snapped frame
        // instead.
        return await index.GetPreviousKeyFrame((sought ?? from), token).ConfigureAwait(false);
    }

    public async Task<Frame?> GetSeekFrame(KeyFrameRequest request, CancellationToken token)
    {
        var (index, from, _, _) = request;
        if (from == null || index is null)
        {
            return null;
        }
        Frame? rv = await this.GetKeyFrame(request, token).ConfigureAwait(false);
        if (rv is null)
        {
            this._Logger.InfoNoKeyFrame(from.StreamIndex);
            // The stream index comes from the requested frame, so the fallback stays on the same
            // stream.
            rv = await index.GetFirstFrame(from.StreamIndex).ConfigureAwait(false);
        }
        if (rv is null)
        {
            this._Logger.ErrorNoFrame(from.StreamIndex);
        }
        return rv;
    }
}

public record KeyFrameRequest
{
    /// <summary>
    /// Defaults to null despite the annotation; both provider methods return null when Index or
    /// Frame is unset.
    /// </summary>
    public IIndex Index { get; init; } = default!;

    public Frame Frame { get; init; } = default!;

    public int Offset { get; init; }

    public SeekMode SeekMode { get; init; }

    /// <summary>
    /// Allows positional deconstruction in the order index, frame, offset, seek mode, as the
    /// provider methods use it.
    /// </summary>
    public void Deconstruct(out IIndex index, out Frame from, out int offset, out SeekMode seekMode)
    {
        index = this.Index;
        from = this.Frame;
        offset = this.Offset;
        seekMode = this.SeekMode;
    }
}
