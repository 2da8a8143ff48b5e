using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.ExeNex;

readonly record struct ChannelDescription(int Id, string? Name, string? ChannelType)
{
    // Key Type/Int: The Id is used to identify the channel in the dates file
    // Key Value/AVChannelDescription/Name: The name of the channel
    // Key Value/AVChannelDescription/ChannelType: The type of channel, e.g. "VideoData" or "AudioData"

    public static implicit operator ChannelDescription(XElement element)
    {
        // A missing or non-numeric key leaves Id at 0, so such channels collide on the key 0.
        int.TryParse(element.XPathSelectElement($"./key/int")?.Value ?? string.Empty, out var id);

        return new()
        {
            Id = id,
            Name = element.XPathSelectElement($"./value/AVChannelDescription/Name")?.Value,
            ChannelType = element.XPathSelectElement("./value/AVChannelDescription/ChannelType")?.Value
        };
    }
}
