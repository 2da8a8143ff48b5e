/*
 * Formats an input node's time span as "start – end" text. Convert takes the node's data and asks
 * it for a start time, using the injected time zone provider, and for a duration; the end is start
 * plus duration. Missing data, start or duration, or a negative duration, gives UnsetValue.
 * FormatDateRange does the text layout and can be called on its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using INPUT.Common.Extensions;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Localization;
using INPUT.ViewModels.Nodes;

namespace INPUT.Converters;

[ValueConversion(typeof(BaseInputNode), typeof(string))]
public class NodeDateRangeConverter : MarkupValueConverter
{
    private readonly ITimeZoneProvider _TimeZoneProvider;

    public NodeDateRangeConverter(ITimeZoneProvider timeZoneProvider)
        : base()
    {
        // A null provider throws here, so Convert can use the field without checks.
        ArgumentNullException.ThrowIfNull(timeZoneProvider, nameof(timeZoneProvider));
        _TimeZoneProvider = timeZoneProvider;
    }

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        object retValue;
        if
        (
            value is BaseInputNode node &&
            node.GetData() is INPUT.Lib.NodeData.BaseInputNodeData data &&
            data.Start(_TimeZoneProvider) is DateTime start &&
            data.Duration() is TimeSpan length &&
            length.TotalMilliseconds >= 0
        )
        {
            retValue = FormatDateRange(start, start + length, culture);
        }
        else
        {
            retValue = DependencyProperty.UnsetValue;
        }

        return retValue;
    }

    internal static string FormatDateRange(DateTime start, DateTime end, CultureInfo culture)
    {
        // The end shows only the time when it falls on the start's calendar day, and the full date
        // and time otherwise. So 09:00 to 17:00 on one day repeats only the time, while a span
        // across midnight repeats the date.
        return $"{start.ToString(Lib.Extensions.DateTimeMixins.NorderioLongDateTimePattern, culture)} – {end.ToString(start.Date == end.Date ? Lib.Extensions.DateTimeMixins.NorderioLongTimePattern : Lib.Extensions.DateTimeMixins.NorderioLongDateTimePattern, culture)}";
    }
}
