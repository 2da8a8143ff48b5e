/*
 * Fills a newly found frame from the format rule that matched it. It records the rule and its
 * frame type, then runs the rule's extraction functions in a fixed order. Each function gets the
 * same stream and frame, so a later function can read fields that an earlier one set.
 */
using INPUT.Lib.Utilities;
using System.IO;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
internal static class CalreroParsedFrameExtensions
{
    public static void Process(this CalreroParsedFrame frame, FormatBuilderRule formatRule, Stream stream)
    {
        ArgumentNullException.ThrowIfNull(frame);
        ArgumentNullException.ThrowIfNull(formatRule);
        ArgumentNullException.ThrowIfNull(stream);

        frame.FrameIndicator = formatRule;

        // FrameType holds the converted value that callers branch on, while FrameTypeDisplay keeps
        // the rule's own setting.
        frame.FrameType = formatRule.FrameTypeRule.ToFrameType();
        frame.FrameTypeDisplay = formatRule.FrameTypeRule;

        // A frame already flagged partial has its I-frame index lowered by one before any rule
        // function can read it.
        if (frame.IsPartial) --frame.IFrameIndex;

        // The call order is fixed, with video bounds and frame length before next-frame search,
        // then channel, time and variables. An exception from any function, such as
        // EndOfStreamException, skips every later call.
        formatRule.StartOfVideoFunction.Invoke.Invoke(stream, frame);
        formatRule.EndOfVideoFunction.Invoke.Invoke(stream, frame);
        formatRule.FrameLengthFunction.Invoke.Invoke(stream, frame);
        formatRule.NextFrameSearchFunction.Invoke.Invoke(stream, frame);
        formatRule.ChannelNumberFunction.Invoke.Invoke(stream, frame);
        formatRule.ChannelNameFunction.Invoke.Invoke(stream, frame);
        formatRule.DateTimeFunction.Invoke.Invoke(stream, frame);
        formatRule.FrameRateFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableAFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableBFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableCFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableDFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableEFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableFFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableGFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableHFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableIFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableJFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableKFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableLFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableMFunction.Invoke.Invoke(stream, frame);
        formatRule.VariableNFunction.Invoke.Invoke(stream, frame);
    }
}
