/*
 * Adds the binding parameter to the bound value, using the add functions stored per type in
 * AddMethods. The parameter is first converted with the invariant culture to the resolved target
 * type.
 */
using INPUT.Lib.Utilities;
using System.Globalization;

namespace INPUT.Converters;

public class AddValueConverter : MarkupValueConverter
{
    /// <summary>
    /// Holds add functions for int and double only, keyed by operand type.
    /// </summary>
    private static KeyedJumpTable<Type, object> AddMethods { get; } = new()
    {
        {
            typeof(int), new Func<int, int, int>((x, y) => x + y)
        },
        {
            typeof(double), new Func<double, double, double>((x, y) => x + y)
        }
    };

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // With an object target, the value's runtime type is used instead. For example, a boxed 3
        // with parameter "2" resolves to int, so the parameter becomes 2.
        if (targetType == typeof(object))
        {
            if (value is not null)
                targetType = value.GetType();
        }

        // A string target is handled as int.
        if (targetType == typeof(string))
            targetType = typeof(int);


        return AddMethods.Process(targetType, value, System.Convert.ChangeType(parameter, targetType, CultureInfo.InvariantCulture));
    }
}
