using System.Xml.Linq;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.Av3.Models;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// An AV3 recording as <see cref="Av3Aggregate"/> groups it: its "…m.xml" metadata with the bodies it lists. The
/// bodies of one channel and stream type are joined, in the order listed, into one segment by the video or audio
/// format; the GPS fixes the metadata holds become one GPS segment.
/// </summary>
public class Av3MetaXmlFormat(Av3vFormat videoFormat, Av3aFormat audioFormat) : IDirectoryFormat
{
    public string Name => "AV3 metadata XML";

    public bool Supports(BaseFileInputNodeData nodeData) => nodeData.AggregateInfo is { MediaType: AggregateMediaType.AV3 };

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        var result = new CalreroParseResult(nodeData.FilePath)
        {
            Detected = true,
            Status = CalreroParseResult.ParseResultStatus.Success
        };
        var files = nodeData.AggregateInfo.RelatedFiles;
        foreach (var group in files.Where(x => x.StreamType is StreamTypes.Video or StreamTypes.Audio).GroupBy(x => (x.Channel, x.StreamType)))
        {
            Av3FileFormatBase format = group.Key.StreamType == StreamTypes.Video ? videoFormat : audioFormat;
            foreach (var segment in format.Parse(options, [.. group.Select(x => new FileInfo(x.Path))]))
            {
                segment.ChannelName = group.Key.Channel;
                result.ParsedSegments.Add(segment);
            }
        }

        // A fix is any element with a Latitude child, in each metadata file of the group.
        List<TimestampedGpsLocation> gps =
        [
            .. files.Where(x => x.Path.EndsWith("m.xml", StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => XDocument.Load(x.Path).Descendants().Where(e => e.Element("Latitude") is not null))
                .Select(e => (Av3Gps?)e)
                .OfType<Av3Gps>()
                .Select(g => new TimestampedGpsLocation(g.Latitude, g.Longitude, g.Timestamp))
        ];
        if (gps.Count > 0)
            result.ParsedGpsSegments.Add(new CalreroParsedGpsSegment { GpsFrames = gps });

        return Task.FromResult(result);
    }
}
