/*
 * Sets the output pixel format via -pix_fmt, passing the name unchanged.
 */
namespace INPUT.Lib.Arguments
{
    internal class OutputPixelFormatArgument : SimpleSwitchArgument
    {
        public OutputPixelFormatArgument(string value) : base("-pix_fmt", value) { }
    }
}
