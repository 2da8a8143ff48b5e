/*
 * Places a frame along its video file as a fraction for a binding. The multi-value Convert expects
 * a frame and a video file info, and it scales the percentage from GetPercentagePosition down to
 * 0–1, passing null through. Any other input gives 0.
 */
namespace INPUT.Converters;

using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.ViewModels.Nodes;
using System.IO;
using System.Windows.Data;

[ValueConversion(typeof(ISubclipNode), typeof(double))]
[ValueConversion(typeof((Frame, VideoFileInfo)), typeof(double))]
public class PercentageFramePositionConverter : MarkupMultiValueConverter
{
    public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values is [Frame frame, var second])
        {
            var videoFile = second as VideoFileInfo;
            double? val = GetPercentagePosition(frame, videoFile);

            return !val.HasValue ? default(double?) : val.Value / 100d;
        }
        return 0;
    }

    public static double? GetPercentagePosition(
        Frame frame,
        VideoFileInfo? videoFile)
    {
        ArgumentNullException.ThrowIfNull(frame, nameof(frame));

        if (videoFile is null)
            return null;

        // A file that does not exist on disk gives 0 rather than null.
        FileInfo fi = new FileInfo(videoFile.SourceFilePath);
        if (!fi.Exists)
            return 0;

        double val;
        // A loaded index gives the frame index over the stream's frame count; otherwise the
        // frame's byte position over the file length is used, with any leading skipped bytes
        // removed from both. Example: length 1100, skip 100 and byte 600 give 500 / 1000 = 0.5,
        // which is returned as 50.
        if (videoFile.Index is { IsLoaded: true } index)
        {
            val = (double)frame.Index / index.GetFrameCount(frame.StreamIndex);
        }
        else if (videoFile.Metadata is not { } metadata || metadata.SkipInitialBytes <= 0)
        {
            val = (double)frame.BytePosition / fi.Length;
        }
        else
        {
            var skip = metadata.SkipInitialBytes;
            val = (double)(frame.BytePosition - skip) / (fi.Length - skip);
        }

        return 100d * val; //be consistent to linear
    }
}
