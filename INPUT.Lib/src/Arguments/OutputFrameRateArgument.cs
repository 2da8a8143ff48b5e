/*
 * Sets the output frame rate via -r, passing the text unchanged.
 */
namespace INPUT.Lib.Arguments
{
    internal class OutputFrameRateArgument : SimpleSwitchArgument
    {
        public OutputFrameRateArgument(string framerate) : base("-r", framerate) { }
    }
}
