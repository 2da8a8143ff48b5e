/*
 * Builds an immutable microphone record from an XML element's three child elements.
 */
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

public record OfflineMicrophoneInfo
{
    public string? SourceId { get; init; }

    public string? Name { get; init; }

    public string? DeviceId { get; init; }

    /// <summary>
    /// A missing child gives a null property instead of throwing; child names match
    /// case-sensitively.
    /// </summary>
    public static implicit operator OfflineMicrophoneInfo(XElement element)
    {
        return new OfflineMicrophoneInfo
        {
            SourceId = element.Element("SourceId")?.Value,
            Name = element.Element("Name")?.Value,
            DeviceId = element.Element("DeviceId")?.Value
        };
    }
}
