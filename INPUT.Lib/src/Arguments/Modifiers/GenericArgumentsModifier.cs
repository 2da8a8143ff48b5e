/*
 * Holds two modifiers. One runs a caller-supplied action on the option list. The other finds the
 * first lensfun filter inside the complex filter argument and points it at a database file. The
 * lensfun modifier copies the filter spec with a quoted, ffmpeg-escaped path and swaps the copy
 * into the filter graph. It does nothing when there is no complex filter or no lensfun filter.
 */
using Norderio.Ffmpeg.Filters;

using INPUT.Lib.Arguments.Builders;
using INPUT.Lib.Arguments.ComplexFilterArguments;
using INPUT.Lib.Arguments.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;

namespace INPUT.Lib.Arguments.Modifiers
{
    public class GenericArgumentsModifier : IArgumentsModifier
    {
        private readonly Action<List<IOption>> _Modifier;

        public GenericArgumentsModifier(Action<List<IOption>> modifier)
        {
            // A null delegate fails here at construction instead of at the first ModifyArguments
            // call.
            ArgumentNullException.ThrowIfNull(modifier);
            _Modifier = modifier;
        }

        public void ModifyArguments(List<IOption> options)
        {
            _Modifier(options);
        }
    }

    public class LensfunModifier : IArgumentsModifier
    {
        private readonly string _DbFilePath;

        public LensfunModifier(string dbFilePath)
        {
            _DbFilePath = dbFilePath;
        }

        public void ModifyArguments(List<IOption> options)
        {
            var complexArg = options.OfType<FilterComplexArgument>().FirstOrDefault();
            if (complexArg is null)
            {
                return;
            }

            var lensArg = complexArg.FilterArguments.OfType<ComplexFilterArgument<LensfunFilter>>().FirstOrDefault();
            if (lensArg is null)
            {
                return;
            }

            // The with-expression builds a changed copy, so the original spec is left as it was
            // and must be replaced explicitly below.
            var lensFilter = lensArg.FilterSpec with
            {
                DbPath = ("'" + ToFfmpegFriendlyPath(_DbFilePath) + "'"),
            };

            complexArg.ReplaceArgument(lensArg, new ComplexFilterArgument<LensfunFilter>(lensFilter));
        }

        /// <summary>
        /// Example: C:\lens\db.xml becomes C\:/lens/db.xml. Backslashes must be swapped first, or
        /// the backslash added before the colon would itself turn into a slash.
        /// </summary>
        private static string ToFfmpegFriendlyPath(string windowsPath)
        {
            return windowsPath
                .Replace("\\", "/")
                .Replace(":", "\\:");
        }
    }
}
