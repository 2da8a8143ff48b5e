using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using INPUT.Lib.Models;
using INPUT.Lib.CalreroParser.Norderio;
using INPUT.Lib.CalreroParser.Mpeg4;

namespace INPUT.Lib.CalreroParser.Parsers.Panasonic;

internal class PanasonicMp4Xml
{
    public static CalreroParsedGpsSegment ParseGps(IEnumerable<FileInfo> xmlFiles, CancellationToken cancellationToken)
    {
        var pi = new CalreroParsedGpsSegment
        {
            StreamId = 0,
            SegmentType = CalreroParsedSegmentType.Gps,
        };

        foreach (var file in xmlFiles)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                using var fs = file.OpenRead();
                // A file that does not look like XML is skipped. The exceptions caught below also
                // skip only that file, keeping frames from the others.
                if (!fs.CouldBeXml()) continue;
                var doc = XDocument.Load(fs);
                var indices = doc.XPathSelectElements("/META/P-Info/Index[GPS]")
                    .Select(index =>
                    {
                        var gps = index.Element("GPS");
                        var timestampText = gps?.Element("GPS_TS")?.Value;
                        var latText = gps?.Element("Latitude")?.Value;
                        var lonText = gps?.Element("Longitude")?.Value;
                        // An Index entry missing a timestamp, latitude or longitude, or holding an
                        // unparseable value, is dropped rather than failing the file.
                        if (timestampText == null || latText == null || lonText == null)
                            return null;

                        var lat = ParseCoordinate(latText);
                        var lon = ParseCoordinate(lonText);

                        if (lat is null || lon is null)
                            return null;

                        // AdjustToUniversal turns timestamps that carry an offset into UTC, so the
                        // sort below compares on one basis.
                        if (!DateTime.TryParse(timestampText, CultureInfo.InvariantCulture,
                            DateTimeStyles.AdjustToUniversal, out var timestamp))
                            return null;

                        return new TimestampedGpsLocation(lat.Value, lon.Value, timestamp);
                    })
                    .OfType<TimestampedGpsLocation>();

                pi.GpsFrames.AddRange(indices);
            }
            catch (XmlException) { }
            catch (XPathException) { }
            catch (InvalidOperationException) { }
            catch (IOException) { }
        }
        // Frames from several files are merged first and then ordered by time, so the order of the
        // input files does not matter.
        pi.GpsFrames.Sort((a, b) => a.TimeStamp.CompareTo(b.TimeStamp));

        return pi;
    }

    private static double? ParseCoordinate(string value)
    {
        // A coordinate ends in a two-character hemisphere suffix: "12.5-S" gives -12.5 and
        // "12.5-N" gives 12.5. Any other suffix gives null.
        if (value.Length < 2) return null;
        var hemisphere = value[^2..].ToUpperInvariant();
        var sign = hemisphere switch
        {
            "-N" or "-E" => 1,
            "-S" or "-W" => -1,
            _ => 0,
        };
        if (sign == 0) return null;
        return double.TryParse(value[..^2], NumberStyles.Float, CultureInfo.InvariantCulture, out var result)
            ? sign * result
            : null;
    }

    /// <summary>
    /// Extracts the embedded MEP-Info XML document from the 'uuid' box of an MP4 file.
    /// </summary>
    /// <param name="mp4File">The MP4 file to parse.</param>
    /// <returns>The parsed XML document, or <see langword="null"/> if not found.</returns>
    internal static XDocument? GetEmbeddedXml(FileInfo mp4File)
    {
        try
        {
            using var fs = mp4File.OpenRead();
            var document = Mp4Document.Parse(fs, 0);

            // The uuid element's Offset and Length attributes give the
            // exact position of the XML payload within the file.
            var udta = document.XPathSelectElement("/Root/uuid");
            if (udta == null)
                return null;

            if (!long.TryParse(udta.Attribute("Offset")?.Value, out long offset) ||
                !long.TryParse(udta.Attribute("Length")?.Value, out long length))
                return null;

            // The payload has to lie within the file and fit into a single buffer.
            if (offset < 0 || length < 0 || offset > fs.Length || length > fs.Length - offset || length > Array.MaxLength)
                return null;

            fs.Position = offset;
            var buffer = new byte[length];
            // A short read leaves zero bytes at the end of the buffer. The cut at "</META>" below
            // leaves them out of the XML text.
            fs.ReadAtLeast(buffer, buffer.Length, throwOnEndOfStream: false);

            // Uuid may contain binary header before the XML declaration
            var text = System.Text.Encoding.UTF8.GetString(buffer);
            var xmlStart = text.IndexOf("<?xml", StringComparison.Ordinal);
            var closeTag = text.IndexOf("</META>", StringComparison.Ordinal);
            // The text runs from the first "<?xml" through the first "</META>". If either is
            // missing, or the close comes first, the result is null.
            var xmlText = xmlStart >= 0 && closeTag >= 0 && closeTag >= xmlStart
                ? text[xmlStart..(closeTag + "</META>".Length)]
                : null;

            return xmlText != null ? XDocument.Parse(xmlText) : null;
        }
        catch (XmlException)
        {
            // Intentionally ignored: a missing or malformed embedded XML is non-fatal.
            return null;
        }
    }

    /// <summary>
    /// Returns the recording start time from the MEP-Info XML, read as local time
    /// and converted to UTC.
    /// </summary>
    public static DateTime? GetStartTime(XDocument? doc)
    {
        if (doc == null)
            return null;

        // e.g. "2021-11-22,16:16:30"
        var startOffset = doc.XPathSelectElement("/META/F-Info/FileList/File/RecST")?.Value;
        if (startOffset == null)
            return null;

        // AssumeLocal with AdjustToUniversal reads "2021-11-22,16:16:30" as this machine's local
        // time and returns it in UTC.
        if (!DateTime.TryParseExact(startOffset, "yyyy-MM-dd,HH:mm:ss",
            CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal, out var dt))
            return null;

        return dt;
    }

    /// <summary>
    /// Returns the display name of the camera for the given channel stream ID, or
    /// <see langword="null"/> if it cannot be determined.
    /// </summary>
    /// <param name="doc">MEP-Info XML document.</param>
    /// <param name="streamId">Channel key whose last underscore-delimited element is the channel index.</param>
    public static string? GetChannelName(XDocument? doc, string streamId)
    {
        if (doc == null) return null;

        // The channel index is the last underscore-delimited element, without leading zeros
        var segments = streamId.Split('_');
        var rawChannelId = segments[^1];
        // Leading zeros are stripped to match the id attribute: "02" becomes "2", and "00" becomes
        // "0" through the check below.
        var channelId = rawChannelId.TrimStart('0');
        if (channelId.Length == 0) channelId = "0";

        var streamSettings = doc.XPathSelectElement("/META/F-Info/StreamSettings");
        if (streamSettings == null) return null;

        // The first CameraIn with a matching id wins. No match gives null, and the caller then
        // falls back to the stream key.
        var cameraIn = streamSettings.Elements("CameraIn")
            .FirstOrDefault(e => (string?)e.Attribute("id") == channelId);

        return cameraIn?.Element("Name")?.Value;
    }
}
