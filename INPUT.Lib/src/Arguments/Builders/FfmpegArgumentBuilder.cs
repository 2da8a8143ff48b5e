using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Lib.Arguments.Builders;

/// <summary>
/// An argument builder tailored for FFmpeg commands
/// </summary>
/// <remarks>
/// Since it is possible to define argument switches multiple times in FFmpeg,
/// we need to make sure that those that can only be specified once
/// are only added once
/// </remarks>
internal class FfmpegArgumentBuilder : SimpleArgumentBuilder
{
    /// <summary>
    /// The order is input modifiers, inputs, single-output arguments, output modifiers, then
    /// outputs. Unlisted types rank 3, and because OrderBy is stable, equal ranks keep their
    /// original order.
    /// </summary>
    private static int GetOptionOrder(IOption option)
        => option switch
        {
            IFfmpegInputModifierArgument => 1,
            IFfmpegInputArgument => 2,
            IHaveSingleOutputModifierArguments => 3,
            IFfmpegOutputModifierArgument => 4,
            IFfmpegOutputArgument => 5,
            _ => 3
        };

    protected override string BuildArguments(IEnumerable<IOption> options)
    {
        return base.BuildArguments(Filter(options).OrderBy(GetOptionOrder));
    }

    // For some reason, there are FFmpeg commands that require certain options to be added multiple 
    // times to function properly. However, not all options can be set twice, so for those options
    // we want to make sure we only add them the first time.
    // We cache types since reflection can be slow
    private static IEnumerable<IOption> Filter(IEnumerable<IOption> options)
    {
        // The cache lives for one call only. The first option of each type is always yielded.
        Dictionary<Type, bool> seenUniqueTypes = new();

        foreach (IOption option in options)
        {
            Type type = option.GetType();
            if (!seenUniqueTypes.TryGetValue(type, out bool isUniqueType))
            {
                isUniqueType = type.GetCustomAttribute<UniqueOptionAttribute>() is not null;
                seenUniqueTypes[type] = isUniqueType;
                yield return option;
            }
            else if (!isUniqueType)
            {
                yield return option;
            }
        }
    }
}
