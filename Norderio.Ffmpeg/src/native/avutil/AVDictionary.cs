namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// Opaque FFmpeg 8.1 <c>AVDictionary</c>: only handled through pointers.
/// </summary>
internal struct AVDictionary
{
}
