using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Arguments
{
    internal class TimeMarkInArgument : SimpleSwitchArgument, IFfmpegInputModifierArgument
    {
        /// <summary>
        /// Placed among the input modifiers, so it seeks the input before it is read.
        /// </summary>
        public TimeMarkInArgument(string value) : base("-ss", value) { }

        /// <summary>
        /// Seeks to the frame's adjusted time; a missing time counts as 0.
        /// </summary>
        public TimeMarkInArgument(Frame frame) : this($"{TimeSpan.FromSeconds(frame.AdjustedTimePosition ?? 0):hh\\:mm\\:ss\\.fff}") { }
    }
}
