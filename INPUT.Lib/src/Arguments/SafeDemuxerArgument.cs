/*
 * Sets -safe to "1" by default, or to "0" when passed false.
 */
namespace INPUT.Lib.Arguments
{
    internal class SafeDemuxerArgument : SimpleSwitchArgument
    {
        public SafeDemuxerArgument(bool option = true) : base("-safe", option ? "1" : "0") { }
    }
}
