/*
 * Applies one frame rate to every input argument: the override when it is set, otherwise the rate
 * read from that input's own frame-rate arguments. The existing frame-rate arguments are replaced
 * by an image-sequence rate or an ordinary input rate. Inputs that are not image sequences also
 * get a per-stream time scale matched to the new rate. A subclip end mark is then turned into a
 * time-based end computed from its frame count.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace INPUT.Lib.Arguments.Modifiers
{
    public record SetInputFrameRateModifier(double? InputRateOverride) : IArgumentsModifier
    {
        public void ModifyArguments(List<IOption> options)
        {
            foreach (var input in options.OfType<IFfmpegInputArgument>())
            {
                // The override applies to every input. Otherwise only the last frame-rate argument
                // decides, and if it does not parse, this input gets no rate and is left
                // unchanged.
                var rate = (InputRateOverride ?? input.ModifierArguments.OfType<IInputFrameRateArgument>()
                    .Select(a =>
                    {
                        // Uses the invariant culture and allows only sign, decimal point and
                        // surrounding spaces, so "29.97" parses but "30000/1001" does not.
                        return double.TryParse(a.Value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var rate)
                            ? rate
                            : (double?)null;
                    })
                    .LastOrDefault());
                if (rate.HasValue)
                {

                    // The old rate arguments are removed first, so the input ends up with exactly
                    // one rate argument.
                    input.ModifierArguments.RemoveWhere(argument => argument is IInputFrameRateArgument);



                    if (input is InputImageSequenceArgument)
                    {
                        input.ModifierArguments.Add(new ImageSequenceFrameRateArgument(rate.Value));
                    }
                    else
                    {
                        input.ModifierArguments.Add(new InputFrameRateArgument(rate.Value));
                        input.ModifierArguments
                            .AddRange(input.Streams
                            .Where(s => s.Duration > 0)
                            .Select(s =>
                            {
                                // The average frame rate is preferred, with the r frame rate as
                                // fallback. Streams where neither parses give null and are dropped
                                // by the OfType filter.
                                var ratio =
                                    Models.Ratio.Parse(s.AverageFrameRate) ??
                                    Models.Ratio.Parse(s.RFrameRate);

                                if (ratio is null) return null;
                                // The scale is the stream rate divided by the new rate, rounded to
                                // 5 places. For example, a 30/1 stream set to 25 gets "1.2".
                                return new ItsScaleArgument(
                                    Math.Round(ratio.Numerator / ratio.Denominator / (decimal)rate.Value, 5).ToString(CultureInfo.InvariantCulture),
                                    s.Index);

                            })
                            .OfType<IOption>());

                    }


                    var existingimageSeqOut = input.ModifierArguments.OfType<SubclipTimeMarkOutArgument>().FirstOrDefault();
                    if (existingimageSeqOut != null && rate.HasValue)
                    {

                        input.ModifierArguments.Remove(existingimageSeqOut);
                        // Counts frames inclusively, so frames 0 to 249 at 25 fps give 250 / 25 =
                        // 10 seconds, written "00:00:10.000".
                        var length = ((existingimageSeqOut.Subclip.EndingFrame.Index - existingimageSeqOut.Subclip.StartingKeyFrame.Index + 1) / rate.Value);
                        var str = $"{TimeSpan.FromSeconds(length):hh\\:mm\\:ss\\.fff}";


                        input.ModifierArguments.Add(new TimeMarkOutArgument(str));
                    }
                }

            }
        }

    }
}
