/*
 * Appends the "%05d" pattern to the file name of every output argument in the options, keeping
 * each output's modifier arguments. ffmpeg reads that pattern as a zero-padded five-digit frame
 * counter.
 */
using System.Collections.Generic;
using System.Linq;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Arguments.Modifiers
{
    internal class AppendImageOutputNameModifier : IArgumentsModifier
    {
        public void ModifyArguments(List<IOption> options)
        {
            const string toAppend = "%05d";

            // ToList takes a snapshot first because the loop removes and adds items in options.
            // Each rewritten output ends up at the end of the list.
            foreach (var oldOutputArg in options.OfType<OutputArgument>().ToList())
            {
                options.Remove(oldOutputArg);
                var outputArg = new OutputArgument(PathHelper.AppendFileName(oldOutputArg.Value, toAppend));
                outputArg.ModifierArguments.AddRange(oldOutputArg.ModifierArguments);

                options.Add(outputArg);
            }
        }
    }
}
