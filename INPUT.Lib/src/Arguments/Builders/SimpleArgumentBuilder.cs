/*
 * Turns options into one command-line string: GetArgument lets each modifier edit a copy of the
 * list in order, writes that copy back into the caller's list, then BuildArguments, which
 * subclasses may override, formats each valid option and joins the non-blank pieces with single
 * spaces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using INPUT.Common.ComponentModel;
using INPUT.Lib.Arguments.Interfaces;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Arguments.Builders;

/// <summary>
/// A simple basic <see cref="IArgumentBuilder"/>
/// </summary>
public class SimpleArgumentBuilder : IArgumentBuilder
{
    public string GetArgument(IList<IOption> options, params IArgumentsModifier[]? modifiers)
    {
        List<IOption> copy = [..options];

        if (modifiers is not null)
        {
            foreach (IArgumentsModifier modifier in modifiers)
            {
                modifier.ModifyArguments(copy);
            }
        }

        // Writing the copy back means the caller's list holds every modifier's changes after the
        // call.
        options.Clear();
        options.AddRange(copy);

        return BuildArguments(copy);
    }

    protected virtual string BuildArguments(IEnumerable<IOption> options)
    {
        IEnumerable<string> components = options.Select(ProcessOption)
            .Where(x => !string.IsNullOrWhiteSpace(x))!;
        return string.Join(" ", components);
    }

    private static string? ProcessOption(IOption option)
    {
        if (!ArgumentIsValid(option))
        {
            return null;
        }

        // Valid modifier arguments are emitted before the option itself as one space-joined piece;
        // invalid ones are dropped.
        if (option is IHaveModifiers { ModifierArguments: { } modifierArguments })
        {
            return string.Join(" ",
                modifierArguments.Where(ArgumentIsValid).Select(FormatOption)
                    .Concat([FormatOption(option)]));
        }

        return FormatOption(option);
    }

    private static bool ArgumentIsValid(IOption? argument)
    {
        // Value-only options count as valid even with an empty value; other options need a
        // non-empty value.
        return argument is not null && (argument.ValueOnly || !string.IsNullOrEmpty(argument.Value));
    }

    private static string FormatOption(IOption? argument)
    {
        if (argument is null)
        {
            return "";
        }

        StringBuilder sb = new();

        if (argument.ValueOnly)
        {
            sb.Append(argument.Value);
        }
        else
        {
            sb.Append(argument.Switch);

            // No space follows a switch ending in '=' or an empty switch, so switch x= with value
            // 5 gives x="5".
            if (!argument.Switch.EndsWith("=", StringComparison.Ordinal) && sb.Length > 0)
            {
                sb.Append(' ');
            }

            sb.Append(CultureInfo.InvariantCulture, $"\"{EscapeQuotedValue(argument.Value)}\"");
        }

        return sb.ToString();
    }

    // Escapes a value so that it stays a single argument when wrapped in double quotes
    private static string EscapeQuotedValue(string? value)
    {
        StringBuilder sb = new();
        int backslashes = 0;

        // Backslashes are counted rather than copied so their number can depend on what follows:
        // before a quote they are doubled plus one, e.g. a\"b becomes a\\\"b, and elsewhere they
        // are kept as is.
        foreach (char c in value ?? string.Empty)
        {
            if (c == '\\')
            {
                backslashes++;
                continue;
            }

            sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
            backslashes = 0;
            sb.Append(c);
        }

        // Trailing backslashes are doubled so they do not escape the closing quote, e.g. c:\dir\
        // becomes c:\dir\\.
        sb.Append('\\', backslashes * 2);
        return sb.ToString();
    }
}
