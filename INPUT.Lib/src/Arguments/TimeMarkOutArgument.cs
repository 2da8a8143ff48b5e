/*
 * Input modifier setting the -t duration from raw text, from a TimeSpan formatted as hh:mm:ss.fff,
 * or from two frames.
 */
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Models.Framing;
using System;

namespace INPUT.Lib.Arguments
{
    public class TimeMarkOutArgument : SimpleSwitchArgument, IFfmpegInputModifierArgument
    {
        public TimeMarkOutArgument(string period) : base("-t", period) { }

        public TimeMarkOutArgument(Frame markInFrame, Frame markOutFrame) 
            : this(TimeMarkOut(markInFrame, markOutFrame))
        { }

        public TimeMarkOutArgument(TimeSpan timeSpan) : this($"{timeSpan:hh\\:mm\\:ss\\.fff}")
        { }

        /// <summary>
        /// Takes the gap from the mark-in time to the mark-out time, then adds the mark-out frame's
        /// duration so that frame is included. A missing time or duration counts as 0: 2.0 s to 5.0
        /// s with a 0.04 s duration gives 3.04 s.
        /// </summary>
        public static TimeSpan TimeMarkOut(Frame markInFrame, Frame markOutFrame)
        {
            return TimeSpan.FromSeconds(
                (markOutFrame.AdjustedTimePosition ?? 0) - (markInFrame.AdjustedTimePosition ?? 0)
                ) + (markOutFrame.Duration ?? TimeSpan.Zero);
        }
    }
}
