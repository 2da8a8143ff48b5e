/*
 * Internal contract that yields the options used as input modifier arguments.
 */
using System.Collections.Generic;
using INPUT.Lib.Arguments.Interfaces;

namespace INPUT.Interfaces;

internal interface IHaveInputModifierArguments
{
    IEnumerable<IOption> GetInputModifierArguments();
}
