/*
 * Shows an element's position in a list as "n of m", or "-" when the two inputs are missing or of
 * the wrong type.
 */
using Norderio.Partner.Api.Client.Transcription.Model;
using INPUT.Localization;

namespace INPUT.Converters;

public class TranscriptSearchOccurrenceMultiValueConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values is null)
        {
            return "-";
        }
        else if (values.Length != 2)
        {
            return "-";
        }
        if (values[0] is not NorderioElement element || element is null)
        {
            return "-";
        }
        if (values[1] is not List<NorderioElement> listElements || listElements is null)
        {
            return "-";
        }
        // IndexOf returns -1 for an absent element, which gives "0 of m". The third element of
        // five gives "3 of 5".
        int index = listElements.IndexOf(element) + 1;
        return $"{index} of {listElements.Count}";
    }
}
