/*
 * Input modifier setting -flags2 to +export_mvs, which asks the decoder to export motion vectors.
 */
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments
{
    internal class ShowMotionVectorsArgument : SimpleSwitchArgument, IFfmpegInputModifierArgument
    {
        public ShowMotionVectorsArgument() : base("-flags2", "+export_mvs") { }
    }
}
