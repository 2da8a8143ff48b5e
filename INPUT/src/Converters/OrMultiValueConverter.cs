/*
 * True when any value is a boxed true; a null array or no true value gives false.
 */
namespace INPUT.Converters;


public class OrMultiValueConverter : BooleanMultiValueConverterBase
{
    public override bool Convert(object[] values, object parameter)
    {
        if (values is not null)
            return values.Any(static x => x is bool b and true);

        return false;
    }
}
