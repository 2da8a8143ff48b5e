/*
 * Converts an XML element to the text of its Name, Type and Index children, any of which is null
 * when that child is missing.
 */
using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.ExeNex;

/// <param name="Index">Describes the 'index' of the common name.</param>
readonly record struct CommonName(string? Name, string? Type, string? Index)
{
    public static implicit operator CommonName(XElement element) => new()
    {
        Name = element.Element("Name")?.Value,
        Type = element.Element("Type")?.Value,
        Index = element.Element("Index")?.Value
    };
}
