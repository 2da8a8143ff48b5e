/*
 * Holds an output path under an empty switch name, plus a list of modifier options attached to
 * that output.
 */
using INPUT.Lib.Arguments.Interfaces;
using System.Collections.Generic;

namespace INPUT.Lib.Arguments
{
    public class OutputArgument : SimpleSwitchArgument, IFfmpegOutputArgument, IHaveModifiers
    {
        public IList<IOption> ModifierArguments { get; } = new List<IOption>();

        public OutputArgument(string outputPath) : base("", outputPath) { }

        /// <summary>
        /// Builds a fresh instance on every access, so no two callers share a modifier list; the
        /// path is "-" with a ForceOutputCodecArgument of "null".
        /// </summary>
        public static OutputArgument NullOutput => 
            new OutputArgument("-") {
                ModifierArguments = {
                    new ForceOutputCodecArgument("null")
                }
            };
    }
}
