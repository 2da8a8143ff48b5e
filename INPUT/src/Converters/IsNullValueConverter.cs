/*
 * Reports true to the base converter when the bound value is null.
 */
namespace INPUT.Converters;

public class IsNullValueConverter : BooleanValueConverterBase
{
    public override bool Convert(object value, object parameter) => value is null;
}
