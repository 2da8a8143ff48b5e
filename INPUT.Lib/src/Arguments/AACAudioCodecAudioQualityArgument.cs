using System.Globalization;

namespace INPUT.Lib.Arguments;

/// <summary>
///     Is NOT CBR (Constant Bitrate), instead is adaptive based on the complexity of the current audio frame(s).
/// </summary>
/// <param name="variableBitRate">
///     Can see https://trac.ffmpeg.org/wiki/Encode/AAC#fdk_vbr for more
///     information.
/// </param>
internal class AACAudioCodecAudioQualityArgument(int variableBitRate) : SimpleSwitchArgument("-q:a", variableBitRate.ToString(CultureInfo.InvariantCulture))
{
}
