/*
 * Appends a counter from the naming context to the file name of the first output argument, and
 * copies that argument's modifiers across. The counter is fetched on the first call and reused for
 * every later call on the same instance. Options are left alone when there is no output or the
 * counter is empty.
 */
using System.Collections.Generic;
using System.Linq;
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Execution;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.Arguments.Modifiers
{
    public class AppendOutputFileName : IArgumentsModifier
    {
        private readonly IFileNamingContext _NamingContext;

        private string? _ToAppend;

        public AppendOutputFileName(IFileNamingContext namingContext)
        {
            _NamingContext = namingContext;
        }

        public void ModifyArguments(List<IOption> options)
        {
            // Only the first output argument is renamed. Any later outputs keep their paths.
            var oldOutputArg = options.OfType<OutputArgument>().FirstOrDefault();
            if (oldOutputArg is null)
            {
                return;
            }

            // Either get the getter, or save it so the same file isn't gotten again
            var toAppend = _ToAppend ?? (_ToAppend = _NamingContext.GetCounter(oldOutputArg.Value));
            // A null counter is not cached, because the ?? assignment stores null, so the context
            // is asked again on the next call. An empty counter is cached and skips renaming on
            // every call.
            if (string.IsNullOrEmpty(toAppend))
            {
                return;
            }

            var outputArg = new OutputArgument(PathHelper.AppendFileName(oldOutputArg.Value, toAppend));
            outputArg.ModifierArguments.AddRange(oldOutputArg.ModifierArguments);

            options.Replace(oldOutputArg, outputArg);
        }
    }
}
