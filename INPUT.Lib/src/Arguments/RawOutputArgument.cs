/*
 * Passes arbitrary text through as a bare output-modifier value with no switch.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments
{
    internal class RawOutputArgument : ValueOnlyArgument, IFfmpegOutputModifierArgument
    {
        public RawOutputArgument(string value) : base(value) { }
    }
}
