/*
 * Passes arbitrary text through as a bare input-modifier value with no switch.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments
{
    internal class RawInputArgument : ValueOnlyArgument, IFfmpegInputModifierArgument
    {
        public RawInputArgument(string @switch) : base(@switch) { }
    }
}
