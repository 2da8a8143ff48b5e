/*
 * Builds numbered identifiers from the bound value's text, so repeated inputs give distinct
 * results.
 */
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace INPUT.Converters;

public class AutomationIdConverter : IValueConverter
{
    /// <summary>
    /// Static, so the counts are shared by every instance for the life of the process and keep
    /// growing.
    /// </summary>
    private static Dictionary<string, int> CountsById { get; } = new();


    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is null)
            return "";

        var input = value.ToString() ?? string.Empty;

        var lastClassName = input;

        if (CountsById.TryGetValue(lastClassName, out var count))
            count += 1;
        else
            count = 1;

        CountsById[lastClassName] = count;

        // For example, the first "Button" gives "Button1" and the second gives "Button2". A null
        // value returns "" and is not counted.
        return $"{lastClassName}{count}";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
