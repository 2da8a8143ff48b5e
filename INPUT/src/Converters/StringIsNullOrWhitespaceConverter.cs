/*
 * Returns true when the value is null or its ToString text is empty or whitespace.
 */
using System.Windows.Data;

namespace INPUT.Converters;

[ValueConversion(typeof(string), typeof(bool))]
public class StringIsNullOrWhitespaceConverter : BooleanValueConverterBase
{
    public override bool Convert(object? value, object parameter)
    {
        return string.IsNullOrWhiteSpace(value is null ? null : value.ToString());
    }
}
