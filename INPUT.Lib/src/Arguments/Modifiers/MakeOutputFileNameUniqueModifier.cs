/*
 * Replaces the path of the first ffmpeg output argument with the name PathHelper.GetUniqueFileName
 * returns. It sets Value in place, so the argument keeps its position and modifiers. Without an
 * output argument nothing changes.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Utilities;

using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.Modifiers
{
    internal class MakeOutputFileNameUniqueModifier : IArgumentsModifier
    {
        public void ModifyArguments(List<IOption> options)
        {
            var outputArgument = options.OfType<IFfmpegOutputArgument>().FirstOrDefault();
            if (outputArgument is not null)
            {
                outputArgument.Value = PathHelper.GetUniqueFileName(outputArgument.Value);
            }
        }
    }
}
