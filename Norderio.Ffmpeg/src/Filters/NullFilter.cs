/*
 * Chooses ffmpeg's pass-through filter, "null" for video or "anull" for audio, from a stream's
 * codec type. The concrete records are private, so instances come only from the static members.
 */
namespace Norderio.Ffmpeg.Filters;

using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;

public abstract record NullFilter : FilterSpecBase
{
    /// <summary>
    /// Creates a new instance on each access.
    /// </summary>
    public static NullFilter Video => new VideoNullFilter();
#pragma warning disable IDE0060
    public static NullFilter FromStream(MediaStream stream) =>
        FromParameters(stream.CodecParameters);
    /// <summary>
    /// Any codec type other than Video or Audio throws ArgumentException.
    /// </summary>
    public static NullFilter FromParameters(CodecParameters parameters ) =>
        parameters.CodecType switch
        {
            MediaType.Video => new VideoNullFilter(),
            MediaType.Audio => new AudioNullFilter(),
            _ => throw new ArgumentException("Invalid codec type, was neither Video nor Audio.", nameof(parameters)),
        };
#pragma warning restore IDE0060
    private record VideoNullFilter : NullFilter
    {
        public override MediaTypes Inputs { get; } = MediaTypes.Video;
        public override string Filter { get; } = "null";
    }
    private record AudioNullFilter : NullFilter
    {
        public override MediaTypes Inputs { get; } = MediaTypes.Audio;
        public override string Filter { get; } = "anull";
    }
}
