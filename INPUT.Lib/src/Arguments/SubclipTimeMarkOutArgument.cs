/*
 * Builds a -t duration for a subclip. The frame-rate overload counts frames inclusively: indices
 * 10 to 39 at 30 fps make 30 frames, which gives 00:00:01.000. The other overload uses
 * TimeMarkOutArgument's calculation from frame times.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using System;

namespace INPUT.Lib.Arguments
{
    internal class SubclipTimeMarkOutArgument : TimeMarkOutArgument
    {
        public Subclip? Subclip { get; set; }

        public double FrameRate { get; set; }

        public SubclipTimeMarkOutArgument(Subclip clip, double framerate)
            : base($"{TimeSpan.FromSeconds((clip.EndingFrame.Index - clip.StartingKeyFrame.Index + 1) / framerate):hh\\:mm\\:ss\\.fff}")
        {
            Subclip = clip;
            FrameRate = framerate;
        }

        public SubclipTimeMarkOutArgument(Subclip clip)
            : base(clip.StartingKeyFrame, clip.EndingFrame)
        {
            Subclip = clip;
        }
    }
}
