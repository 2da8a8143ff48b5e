/*
 * Converts an XML element to its ChannelId and MinTime child texts; a missing child gives null.
 */
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.ExeNex;

readonly record struct AVChannelContent(string? ChannelId, string? MinTime)
{
    public static implicit operator AVChannelContent(XElement element) => new()
    {
        ChannelId = element.Element("ChannelId")?.Value,
        MinTime = element.Element("MinTime")?.Value
    };
}
