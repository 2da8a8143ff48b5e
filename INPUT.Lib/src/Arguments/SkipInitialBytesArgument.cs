/*
 * Input modifier for -skip_initial_bytes. The long overload formats the count in invariant culture
 * and defers to the string overload, which passes its text unchanged.
 */
using INPUT.Lib.Arguments.Interfaces;
using System.Globalization;

namespace INPUT.Lib.Arguments
{
    internal class SkipInitialBytesArgument : SimpleSwitchArgument, IFfmpegInputModifierArgument
    {
        public SkipInitialBytesArgument(string bytesToSkip)
            : base("-skip_initial_bytes", bytesToSkip)
        { }

        public SkipInitialBytesArgument(long bytesToSkip)
            : this(bytesToSkip.ToString(CultureInfo.InvariantCulture))
        { }
    }
}
