using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg;

public static class Constants
{
    #region Core

    /// <summary>
    /// Marks a missing timestamp. Check for it before doing arithmetic, because subtracting from
    /// long.MinValue overflows.
    /// </summary>
    public static readonly long NoPtsValue = long.MinValue;

    #endregion

    /// <summary>
    /// Extra buffer to allocate when reading input frame data to avoid reading beyond a buffer's bounds.
    /// </summary>
    internal const int InputBufferPadding = 64;

    #region libavformat/avformat.h

    /// <summary>
    /// The stream contains an attached picture.
    /// </summary>
    public const int AV_DISPOSITION_ATTACHED_PIC = (1 << 10);

    #endregion

    #region libavutil/timecode.h

    /// <summary>
    /// Buffers that receive a formatted timecode string must be at least this many bytes.
    /// </summary>
    public const int AV_TIMECODE_STR_SIZE = 23;

    #endregion

    #region libavutil/opt.h

    /// <summary>
    /// A generic parameter which can be set by the user for muxing or encoding.
    /// </summary>
    public const int AV_OPT_FLAG_ENCODING_PARAM = 1;
    /// <summary>
    /// A generic parameter which can be set by the user for demuxing or decoding.
    /// </summary>
    public const int AV_OPT_FLAG_DECODING_PARAM = 2;
    /// <summary>
    /// A generic parameter which can be set by the user for filtering.
    /// </summary>
    public const int AV_OPT_FLAG_FILTERING_PARAM = (1 << 16);
    /// <summary>
    /// The option is intended for exporting values to the caller.
    /// </summary>
    public const int AV_OPT_FLAG_EXPORT = (1 << 6);
    /// <summary>
    /// The option may not be set through the AVOptions API, only read.
    /// This flag only makes sense when AV_OPT_FLAG_EXPORT is also set.
    /// </summary>
    public const int AV_OPT_FLAG_READONLY = (1 << 7);
    /// <summary>
    /// A generic parameter which can be set by the user for BSF.
    /// </summary>
    public const int AV_OPT_FLAG_BSF_PARAM = (1 << 8);
    /// <summary>
    /// A parameter that applies to audio.
    /// </summary>
    public const int AV_OPT_FLAG_AUDIO_PARAM = 8;
    /// <summary>
    /// A parameter that applies to video.
    /// </summary>
    public const int AV_OPT_FLAG_VIDEO_PARAM = 16;
    /// <summary>
    /// A parameter that applies to subtitles.
    /// </summary>
    public const int AV_OPT_FLAG_SUBTITLE_PARAM = 32;

    #endregion

    #region libavcodec/avcodec.h

    /// <summary>
    /// Belongs in the codec context's second flags field. It does not go in the main flags field
    /// next to AV_CODEC_FLAG_LOW_DELAY.
    /// </summary>
    public const int AV_CODEC_FLAG2_FAST = (1 << 0);
    public const int AV_CODEC_FLAG_LOW_DELAY = (1 << 19);

    #endregion

    #region libavutil/error.h
    /// <summary>
    /// Operation would block
    /// </summary>
    public const int EAGAIN = -11;

    /// <summary>
    /// The positive errno value of an invalid argument; AVERROR(EINVAL) gives the native code.
    /// </summary>
    public const int EINVAL = 22;

    /// <summary>
    /// Negative error codes returned by native calls. Compare them by equality against return
    /// values; they are not bit flags.
    /// </summary>
    public static readonly int AVERROR_EOF = -541478725;
    public static readonly int AVERROR_EXIT = -1414092869;
    public static readonly int AVERROR_INVALIDDATA = -1094995529;

    /// <summary>
    /// Turns a positive errno into its negative native error form, for example AVERROR(11) gives
    /// -11.
    /// </summary>
    public static int AVERROR(int error) => -(error);
    #endregion

    /// <summary>
    /// The default time base, in microseconds.
    /// </summary>
    public static Rational DefaultTimeBase => (1, 1000000);

    /// <summary>
    /// Uses 2,400,000 ticks per second so common frame durations are whole numbers: 24 fps gives
    /// 100000 ticks per frame, and 25 fps gives 96000.
    /// </summary>
    internal static Rational InternalTimeBase => (1, 2400000);
}
