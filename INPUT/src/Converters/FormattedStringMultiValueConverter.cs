/*
 * Formats the bound values into a composite format string passed as the parameter, using the
 * invariant culture.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;

namespace INPUT.Converters
{
    public class FormattedStringMultiValueConverter : MarkupMultiValueConverter
    {
        public override object? Convert(object?[]? values, Type? targetType, object? parameter, CultureInfo? culture)
        {
            bool IsValid()
            {
                if (values is not { Length: >= 1 })
                    return false;

                // Without a string parameter, or with no values, the result is unset.
                if (parameter is not string)
                    return false;

                return true;
            }

            if (!IsValid())
                return DependencyProperty.UnsetValue;

            var fmt = (string)parameter;

            // The values array serves as the argument list, so {0} is the first binding and {1}
            // the second. An index past the last value throws FormatException, and numbers such as
            // 1.5 keep a dot whatever the user's culture.
            return string.Format(CultureInfo.InvariantCulture, fmt, values);
        }
    }
}
