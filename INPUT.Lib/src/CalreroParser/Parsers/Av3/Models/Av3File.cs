/*
 * Maps one XML recording element onto an immutable record of file name, channel, start time and
 * stream type. The implicit conversion from XElement always yields a record, even when every
 * element and attribute is missing.
 */
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Av3.Models;

public record Av3File
{
    public string FName { get; init; }
    public string Ch { get; init; }
    public string ChannelName { get; init; }
    public DateTime? StartTime { get; init; }
    public string DataType { get; init; }
    public StreamTypes StreamType { get; init; }

    public static implicit operator Av3File?(XElement element)
    {
        // RecST is parsed with the current culture, so a missing or unparsable value leaves
        // StartTime null.
        var hasStartTime = DateTime.TryParse(element.Element("RecST")?.Value, out var startTime);

        var dataType = element.Attribute("dtype")?.Value;

        return new Av3File
        {
            FName = element.Element("F-Name")?.Value,
            Ch = element.Attribute("ch")?.Value,
            // The aggregate reads the channel under this name.
            ChannelName = element.Attribute("ch")?.Value,
            StartTime = hasStartTime ? startTime : null,
            DataType = dataType,
            StreamType = element.Attribute("dtype")?.Value is { Length: > 0 } v
                ? v switch
                {
                    "v" or "V" => StreamTypes.Video,
                    "a" or "A" or "x" or "X" => StreamTypes.Audio,
                    _ => StreamTypes.Unknown
                }
                : StreamTypes.Unknown
        };
    }
}
