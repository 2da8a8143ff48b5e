using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments
{
    internal class TimeMarkInArgument : SimpleSwitchArgument, IFfmpegInputModifierArgument
    {
        /// <summary>
        /// Placed among the input modifiers, so it seeks the input before it is read.
        /// </summary>
        public TimeMarkInArgument(string value) : base("-ss", value) { }
    }
}
