/*
 * Reads a G64X file, a zip holding a FileInfo.xml index and G64 media entries, and turns it into
 * parse results through the injected IG64FileParser. Parse maps source ids to camera, collection
 * and encoder, pulls optional GPS positions from embedded metadata, then groups media files by
 * collection and encoder and tags each group's segments with its GPS stream id. A file that cannot
 * be opened as an archive is parsed as one plain G64 stream.
 */
using Stream = System.IO.Stream;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

public partial class G64xFormat(IG64FileParser fileParser) : IFileFormat
{
    private readonly IG64FileParser _fileParser = fileParser;

    public string Name => "G64X";

    public IEnumerable<string> KnownExtensions => ["g64x"];

    /// <summary>
    /// Qualifies only if the stream is a zip and the Genetec signature lies within the range (0,
    /// 175).
    /// </summary>
    public bool Supports(Stream stream) => stream.IsZipFile() && ContainsGenetec(stream);

    public static bool ContainsGenetec(Stream stream) => CustomParserHelpers.ContainsPattern(stream, G64Format.GenetecPattern.Span, (0, 175));

    /// <summary>
    /// Matches names ending in ".g64" or ".g64a", ignoring case; other entries are not treated as
    /// media.
    /// </summary>
    [GeneratedRegex(@"\.g64a?$", RegexOptions.IgnoreCase, "en-US")]
    private static partial Regex GenetecMediaFileName();

    public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        string fileLocation = nodeData.FilePath;

        using FileStream stream = File.OpenRead(fileLocation);

        G64xArchive archive;
        try
        {
            archive = new G64xArchive(stream);
        }
        catch (Exception)
        {
            // Failed to read as an archive (or not a zip file), treat as regular G64
            stream.Position = 0;
            // The spread materializes all segments before returning, so the parser reads the
            // stream while the using declaration still keeps it open.
            return new CalreroParseResult(fileLocation, null)
            {
                Status = CalreroParseResult.ParseResultStatus.Success,
                ParsedSegments = [.. _fileParser.Parse([(Path.GetFileName(fileLocation), stream)], options)]
            };
        }

        XDocument document;
        // The index is required; without it Parse throws instead of returning an empty result.
        using (Stream? fileInfoStream = archive.GetEntry("FileInfo.xml") ?? throw new InvalidOperationException("FileInfo.xml not found in G64X archive"))
        {
            document = XDocument.Load(fileInfoStream);
        }

        // Keyed by the numeric Id attribute, so a repeated Id makes ToDictionary throw; the camera
        // name comes from the EncoderName attribute.
        Dictionary<int, UniqueSource> sources = document.XPathSelectElements("//UniqueSources/UniqueSource[@Id]")
            .ToDictionary(x => int.Parse(x.Attribute("Id")!.Value, CultureInfo.InvariantCulture),
                    x => new UniqueSource(x.Attribute("EncoderName")?.Value, x.Attribute("Collection")?.Value, x.Attribute("Encoder")?.Value));

        var gpsSources = ProcessGpsMetadata(document, sources);

        var result = new CalreroParseResult(fileLocation, null) { Status = CalreroParseResult.ParseResultStatus.Success };

        document.XPathSelectElements("//Files/File[@SourceId]").WithCancellation(options.Cancellation)
            .Where(x => GenetecMediaFileName().IsMatch(x.Attribute("FileName")?.Value ?? string.Empty))
            .GroupBy(x =>
            {
                // Unknown sources and those whose camera is "Metadata" get the (null, null) key
                // and are dropped by the next filter, as are sources with neither collection nor
                // encoder.
                int sourceId = int.Parse(x.Attribute("SourceId")!.Value, CultureInfo.InvariantCulture);
                return sources.TryGetValue(sourceId, out UniqueSource? source) && !string.Equals(source.Camera, "Metadata", StringComparison.OrdinalIgnoreCase)
                    ? (source.Collection, source.Encoder)
                    : default((string?, string?));
            })
            .Where(group => group.Key is not (null, null))
            .ForEach(group =>
            {
                // GPS is looked up by the first file's source id only; gpsSegment stays null when
                // nothing matches, so segments get a null GpsStreamId.
                int sourceId = int.Parse(group.First().Attribute("SourceId")!.Value, CultureInfo.InvariantCulture);
                if (gpsSources.TryGetValue(sourceId, out CalreroParsedGpsSegment? gpsSegment))
                    result.ParsedGpsSegments.Add(gpsSegment);

                // I have made the assumption that this XPath search always returns the files in order
                IEnumerable<(string, Stream)> mediaFilesToProcess = GetEntries(archive, group.Select(x => x.Attribute("FileName")?.Value).OfType<string>());

                result.ParsedSegments.AddRange(_fileParser.Parse(mediaFilesToProcess, options).Select(segment =>
                {
                    // Some file types don't have GPS data, so we are safe to assign it to every element here
                    segment.GpsStreamId = gpsSegment?.StreamId;
                    return segment;
                }));
            });

        return result;
    }

    /// <summary>
    /// Entries open lazily, and each stream is disposed when the caller advances, so it must be
    /// fully read first. Names without an entry are skipped.
    /// </summary>
    internal static IEnumerable<(string, Stream)> GetEntries(G64xArchive archive, IEnumerable<string> fileNames)
    {
        foreach (string fileName in fileNames)
        {
            using Stream? streamEntry = archive.GetEntry(fileName);
            if (streamEntry != null)
                yield return (fileName, streamEntry);
        }
    }

    private static Dictionary<int, CalreroParsedGpsSegment> ProcessGpsMetadata(XDocument document, IReadOnlyDictionary<int, UniqueSource> sources)
    {
        try
        {
            // The Metadata element's text is itself an XML document; an absent or empty element
            // gives no GPS data.
            if (document.Root?.XPathSelectElement("./Metadata") is not { Value: { Length: > 0 } xmlContent })
                return [];

            // Only XmlException is caught; two cameras resolving to the same source id would make
            // ToDictionary throw past this handler.
            return XDocument.Parse(xmlContent).XPathSelectElements("//Sequences")
                .GroupBy(x => x.Element("CameraName")?.Value ?? string.Empty)
                .Select(group =>
                {
                    // Cameras with no matching source produce an empty segment that the final
                    // filter discards.
                    KeyValuePair<int, UniqueSource> source = sources.FirstOrDefault(x => x.Value.Camera == group.Key);
                    if (source.Value is null) return new CalreroParsedGpsSegment();

                    // Only the first sequence per camera is kept, and it is dropped if its
                    // latitude or longitude is 0, so a later valid sequence is never used.
                    return new CalreroParsedGpsSegment
                    {
                        FileLocation = "FileInfo.xml",
                        StreamId = source.Key,
                        GpsFrames = group.Select(x =>
                        {
                            XElement? cameraLocation = x.Element("CameraLocation");
                            // A failed parse leaves 0, which the zero filter treats as no
                            // position.
                            _ = double.TryParse(cameraLocation?.Element("Latitude")?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double latitude);
                            _ = double.TryParse(cameraLocation?.Element("Longitude")?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double longitude);

                            return new TimestampedGpsLocation(latitude, longitude);
                        })
                        .Take(1)
                        .Where(x => x is not null && x.Latitude != 0 && x.Longitude != 0)
                        .ToList()
                    };
                })
                .Where(x => x is { GpsFrames.Count: > 0 })
                .ToDictionary(x => x.StreamId);
        }
        catch (XmlException) // Skip if not valid XML
        {
            return [];
        }
    }

    private record UniqueSource(string? Camera, string? Collection, string? Encoder);
}
