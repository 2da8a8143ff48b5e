/*
 * Returns the DescriptionAttribute text of a bound Type, or of any other bound value's runtime
 * type, and null when there is none.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace INPUT.Converters
{
    public class DescriptionConverter : MarkupValueConverter
    {
        public override object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            if (value is null)
                return null;

            // For an enum value this reads the attribute on the enum type, not on the individual
            // member.
            var type = value as Type;
            
            if (type is null)
                type = value.GetType();

            var attr = type.GetCustomAttribute<DescriptionAttribute>();
            if (attr is null)
                return null;

            return attr.Description;
        }
    }
}
