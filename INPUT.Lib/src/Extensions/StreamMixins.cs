/*
 * Decides whether a parsed stream counts as usable audio.
 */
using INPUT.Lib.Models;

namespace INPUT.Lib.Extensions;

internal static class StreamMixins
{
    public static bool IsValidAudioStream(this Models.Stream stream)
    {
        // The stream must be audio and report either a positive bit rate or at least one channel.
        return stream.IsAudio
            && (stream.BitRate > 0
                || stream.Channels > 0);
    }
}
