using System.Runtime.CompilerServices;
namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Commands sent to a running stream. The only value is 0, for setting an RTSP parameter.
/// </summary>
[NativeTypeName("unsigned int")]
internal enum AVFormatCommandID : uint
{
    /// <summary>
    /// <para>
    ///  Set non-delayed RTSP parameter.
    /// </para>
    /// </summary>
    AVFORMAT_COMMAND_RTSP_SET_PARAMETER,
}
