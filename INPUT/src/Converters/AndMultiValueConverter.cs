/*
 * True only for a non-null array whose elements are all boxed true; an empty array gives true.
 */
namespace INPUT.Converters;

public class AndMultiValueConverter : BooleanMultiValueConverterBase
{
    public override bool Convert(object[] values, object parameter)
    {
        return values != null && values.All(x => true.Equals(x));
    }
}
