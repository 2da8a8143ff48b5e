/*
 * Builds a -map switch from a link label's MapLabel text, and keeps the label object itself on
 * Label.
 */
using INPUT.Lib.Arguments.ComplexFilterArguments;

namespace INPUT.Lib.Arguments
{
    public class MapLabelArgument : SimpleSwitchArgument
    {
        public MapLabelArgument(IFfmpegFilterComplexLinkLabel label) : base("-map", label.MapLabel)
        {
            Label = label;
        }

        public IFfmpegFilterComplexLinkLabel Label { get; }
    }
}
