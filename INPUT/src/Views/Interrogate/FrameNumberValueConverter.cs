/*
 * Shows a frame's number. A TempFrame gives the TempFrame marker, a Frame gives its index (shifted
 * to count from one unless the settings say otherwise), and anything else gives null.
 */
using System.Globalization;
using INPUT.Converters;
using INPUT.Lib.Indexing;
using INPUT.Lib.Models.Framing;
using INPUT.Properties;
using Microsoft.Extensions.Options;

namespace INPUT.Views.Interrogate;

public class FrameNumberValueConverter : MarkupValueConverter
{
    private IOptionsMonitor<GeneralAppSettings> options;

    public FrameNumberValueConverter(IOptionsMonitor<GeneralAppSettings> options) : base() => this.options = options;
    /// <summary>
    /// The parameterless constructor lets XAML create the converter, resolving the settings monitor
    /// itself.
    /// </summary>
    public FrameNumberValueConverter() : this(Locate<IOptionsMonitor<GeneralAppSettings>>()) { }

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is TempFrame)
            return TempFrame.Marker;

        // Index 0 shows as 1 when CountFramesFromZero is false. If options is null, the pattern
        // fails and no offset is added.
        if (value is Frame @guid and { Index: var index })
            return index + (options is { CurrentValue.CountFramesFromZero: false } ? 1 : 0);

        return null;
    }
}
