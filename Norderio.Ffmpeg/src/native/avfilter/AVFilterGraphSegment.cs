namespace Norderio.Ffmpeg.native.avfilter;

/// <summary>
/// Opaque FFmpeg 8.1 <c>AVFilterGraphSegment</c>: only handled through pointers.
/// </summary>
internal struct AVFilterGraphSegment
{
}
