/*
 * Two modifiers that rewrite outputs. One sets every ffmpeg output argument to a single fixed
 * path. The other removes all ffmpeg output arguments and appends a fixed set of replacement
 * options. It can optionally copy the removed outputs' modifier arguments onto the replacements.
 */
using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;

using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.Modifiers
{
    internal class ReplaceOutputPathModifier : IArgumentsModifier
    {
        private readonly string _OutputPath;

        public ReplaceOutputPathModifier(string outputPath)
        {
            _OutputPath = outputPath;
        }

        public void ModifyArguments(List<IOption> options)
        {
            // Every output is mutated in place rather than removed. The list itself is unchanged,
            // so iterating it directly is fine.
            foreach (var output in options.OfType<IFfmpegOutputArgument>())
            {
                output.Value = _OutputPath;
            }
        }
    }

    public class ReplaceOutputArguments : IArgumentsModifier
    {
        private readonly IList<IOption> _ReplacementOptions;

        public ReplaceOutputArguments(params IOption[] replacementOptions)
        {
            // The params array is kept as is, so each call appends the same option instances. With
            // CopyModifiers, those instances also keep any modifiers added by earlier calls.
            _ReplacementOptions = replacementOptions;
        }

        public bool CopyModifiers { get; set; }

        public void ModifyArguments(List<IOption> options)
        {
            var ffmpegOutputs = options.RemoveWhere(x => x is IFfmpegOutputArgument);

            if (CopyModifiers)
            {
                // Modifiers from all removed outputs go into one list, and every replacement that
                // has modifiers receives that whole list.
                var modifiers = ffmpegOutputs.OfType<IHaveModifiers>().SelectMany(x => x.ModifierArguments).ToList();
                foreach (var arg in _ReplacementOptions.OfType<IHaveModifiers>())
                {
                    arg.ModifierArguments.AddRange(modifiers);
                }
            }

            options.AddRange(_ReplacementOptions);
        }
    }
}
