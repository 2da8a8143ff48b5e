/*
 * Sets the video bitrate via -b:v, passing the text unchanged.
 */
namespace INPUT.Lib.Arguments
{
    public class VideoBitrateArgument : SimpleSwitchArgument
    {
        public VideoBitrateArgument(string value) : base("-b:v", value) { }
    }
}
