/*
 * Stream cache keyed by an audio visualization request; the getter may return null.
 */
using System.IO;
using INPUT.Lib.Services.Ffmpeg;

namespace INPUT.Services;

public interface IAudioVisualCacheService
{
    Stream? GetCachedStream(AudioVisualizationRequestBase request);
    void SaveCachedStream(Stream stream, AudioVisualizationRequestBase request);
}
