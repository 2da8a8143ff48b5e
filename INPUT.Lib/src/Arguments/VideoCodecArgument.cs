/*
 * Codec argument for the video stream ("v"). Copy is a single shared instance set to "copy".
 */
namespace INPUT.Lib.Arguments
{
    public class VideoCodecArgument : CodecArgument
    {
        public VideoCodecArgument(string value) : base("v", value) { }

        public static VideoCodecArgument Copy { get; } = new VideoCodecArgument("copy");
    }
}
