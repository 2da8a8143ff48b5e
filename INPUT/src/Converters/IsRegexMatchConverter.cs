/*
 * Tests the bound string against a regular expression passed as the parameter, either as a Regex
 * or as a pattern string.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;

namespace INPUT.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class IsRegexMatchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var input = value as string;
            // Non-string values give false.
            if (input is null)
                return false;

            var regex = parameter as Regex;
            if (parameter is not Regex)
            {
                var pattern = parameter as string;
                if (parameter is not string)
                    pattern = ".*";

                // A pattern string is compiled again on each call, and an invalid pattern throws
                // here.
                regex = new Regex(pattern!);
            }

            return regex.IsMatch(input);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
