/*
 * Wraps a frame sequence as a frame source that carries a media type and time base; enumerating it
 * enumerates that sequence.
 */
using Norderio.Ffmpeg.Util;
using System.Collections;

namespace Norderio.Ffmpeg.Sources;

public record FrameSource(IEnumerable<Frame> Frames) : IFrameSource
{
    public MediaType Type { get; init; }
    public Rational TimeBase { get; init; }

    public IEnumerator<Frame> GetEnumerator() => Frames.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
