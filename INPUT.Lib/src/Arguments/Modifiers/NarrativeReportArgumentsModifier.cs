/*
 * Adds a file size argument of TwoGb bytes to the options. Every call adds another one, so running
 * it twice yields two such arguments.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;

using System.Collections.Generic;

namespace INPUT.Lib.Arguments.Modifiers
{
    public class NarrativeReportArgumentsModifier : IArgumentsModifier
    {
        public NarrativeReportArgumentsModifier()
        {
        }

        /// <summary>
        /// The number of bytes in 2 GB
        /// </summary>
        public const long TwoGb = 2_000_000_000;

        public void ModifyArguments(List<IOption> options)
        {
            options.Add(new FileSizeArgument(TwoGb));
        }
    }
}
