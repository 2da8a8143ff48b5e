/*
 * Input modifier setting -start_number, the first index of a numbered file sequence, formatted in
 * invariant culture.
 */
using INPUT.Lib.Arguments.Interfaces;
using System.Globalization;

namespace INPUT.Lib.Arguments
{
    internal class StartFileIndexArgument : SimpleSwitchArgument, IFfmpegInputModifierArgument
    {
        public StartFileIndexArgument(int index) : base("-start_number",index.ToString(CultureInfo.InvariantCulture)) { }
    }
}
