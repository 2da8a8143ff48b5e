/*
 * Turns a Frame into the byte position to display. It prefers OriginalBytePosition when that has a
 * value and falls back to BytePosition otherwise.
 */
using System.Globalization;

using INPUT.Lib.Models.Framing;

namespace INPUT.Views.Interrogate;

public class FramePositionValueConverter : Converters.MarkupValueConverter
{
    public override object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        var frame = value as Frame;
        // A value that is not a Frame, including null, yields null.
        if (frame is null)
            return null;

        long bytePosition;
        if (frame.OriginalBytePosition.HasValue)
            bytePosition = frame.OriginalBytePosition.GetValueOrDefault();
        else
            bytePosition = frame.BytePosition;

        // A negative position, such as -1, shows as an empty string instead of a number.
        if (bytePosition >= 0)
        {
            return bytePosition;
        }

        return string.Empty;
    }
}
