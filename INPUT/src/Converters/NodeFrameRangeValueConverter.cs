/*
 * Turns a node into localized frame-range text for display. Convert picks a zero-based range from
 * the node: a subclip's in and out frame indexes, or for stream and file nodes the full span of a
 * video stream's frames. It then adds one to both ends unless the monitored settings count frames
 * from zero, and formats them through the localizer. A negative end gives the localized unknown
 * text instead, and a missing localizer gives null.
 */
namespace INPUT.Converters;

using System.Globalization;
using INPUT.Localization;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using Microsoft.Extensions.Options;
using Microsoft.Xaml.Behaviors;
using System.Windows.Data;

[ValueConversion(typeof(INode), typeof(string))]
[ValueConversion(typeof(ISubclipNode), typeof(string))]
[ValueConversion(typeof(FileInputNode), typeof(string))]
[ValueConversion(typeof(StreamInputNode), typeof(string))]
public class NodeFrameRangeValueConverter : MarkupValueConverter
{
    private readonly IOptionsMonitor<GeneralAppSettings>? options;
    private readonly ILocalizer? localizer;
    public NodeFrameRangeValueConverter(IOptionsMonitor<GeneralAppSettings> options, ILocalizer localizer)
    {
        this.options = options;
        this.localizer = localizer;
    }
    public NodeFrameRangeValueConverter() : this(
            Locate<IOptionsMonitor<GeneralAppSettings>>(),
            Locate<ILocalizer>()
        )
    { }

    public override object? Convert(
        object value,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        // Arms are tried in order, so a subclip with both frames set is used before the stream and
        // file cases; a subclip lacking either frame falls through to them.
        var range = value switch
        {
            ISubclipNode { Subclip: { InFrame: { } inFrame, OutFrame: { } outFrame } }
                => new Range(inFrame.Index, outFrame.Index),
            StreamInputNode stream
                => GetRange(stream.Stream),
            FileInputNode file
                => GetRange(file),
            _ => Range.Unknown
        };
        var (min, max) = range;

        // Unknown is (-1, -1), and a video stream with zero frames gives (0, -1), so both land
        // here.
        if (min < 0 || max < 0)
        {
            var localizer = this.localizer;
            return localizer != null ? localizer[LocalizationKey.NodeFrameRange_ValueUnknown] : null;
        }

        // Example: range (0, 249) shows as 1 to 250 when counting from one; with no options the
        // values are left as they are.
        if (this.options != null && !this.options.CurrentValue.CountFramesFromZero)
        {
            min++;
            max++;
        }

        var loc = this.localizer;
        if (loc == null) return null;

        return StringLocalizerMixins.GetString(loc, LocalizationKey.NodeFrameRange_RangeValue, min, max);
    }

    private static Range GetRange(FileInputNode file)
    {
        // Takes the video stream with the lowest index; missing metadata, streams or video stream
        // gives Unknown.
        if (file.Metadata is not { } metadata
            || metadata.Streams is not { } streams
            || streams.Where(x => x.IsVideo).MinBy(x => x.Index) is not { } firstStream)
            return Range.Unknown;

        return GetRange(firstStream);
    }

    private static Range GetRange(Stream stream)
    {
        if (!stream.Types.HasFlag(StreamTypes.Video))
            return Range.Unknown;

        return new Range(0, stream.NumberOfFrames - 1);
    }

    private record Range(long Min, long Max)
    {
        public static Range Unknown { get; } = new Range(-1, -1);
    }
}
