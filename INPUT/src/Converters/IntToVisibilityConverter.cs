/*
 * Nonzero integers map to true for the base; null converts to 0, which gives false.
 */
using System;

namespace INPUT.Converters;

public class IntToVisibilityConverter : BooleanValueConverterBase
{
    public override bool Convert(object value, object parameter)
    {
        return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture) != 0;
    }
}
