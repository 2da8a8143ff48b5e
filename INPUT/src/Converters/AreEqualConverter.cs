/*
 * Returns true when the value equals the parameter according to object.Equals.
 */
namespace INPUT.Converters;

public class AreEqualConverter : BooleanValueConverterBase
{
    public override bool Convert(object value, object parameter)
    {
        return object.Equals(value, parameter);
    }
}
