using System.Globalization;
using Norderio.Ffmpeg.Format;

namespace INPUT.Lib.Services.FileMetadata.Victor;

/// <summary>
/// Reads the recording start and the channel names that an exported file carries in its
/// container tags: the file's <c>creation_time</c> and each stream's <c>title</c>. Files that
/// carry neither, or that cannot be opened, give null.
/// </summary>
public class VictorFileMetadataProvider : IFileMetadataProvider
{
    public FileMetadata GetFileMetadata(FileInfo fileInfo)
    {
        FormatContext context;
        try
        {
            context = new FormatContext(fileInfo);
        }
        catch (Exception)
        {
            return null!;
        }

        using (context)
        {
            DateTime? start = context.Metadata.TryGetValue("creation_time", out var text)
                && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var time)
                    ? time
                    : null;
            var names = context.Streams.Select(s => s.Metadata.TryGetValue("title", out var name) ? name : null).ToList();
            bool hasNames = names.Count > 0 && names.All(n => !string.IsNullOrEmpty(n));

            return start is null && !hasNames
                ? null!
                : new FileMetadata { StartDateTime = start, StreamNames = hasNames ? names! : [] };
        }
    }
}
