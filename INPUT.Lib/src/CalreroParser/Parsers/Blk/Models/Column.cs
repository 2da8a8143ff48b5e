using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

/// <summary>
/// Represents a column of data contained within a shadow <see cref="Table"/>.
/// </summary>
public record Column
{
    /// <summary>
    /// Gets the name of the column.
    /// </summary>
    public string? Name { get; init; }

    /// <summary>
    /// Gets the size of the column.
    /// </summary>
    public string? Size { get; init; }

    /// <summary>
    /// Gets the <see cref="Type"/> of the column.
    /// </summary>
    public string? Type { get; init; }

    /// <summary>
    /// Gets the beginning time of the column.
    /// </summary>
    public string? Begintime { get; init; }

    /// <summary>
    /// Metadata associated with the first record.
    /// </summary>
    public string? Metadatafirstrecord { get; init; }

    /// <summary>
    /// Parses an <see cref="XElement"/> into a column.
    /// </summary>
    public static implicit operator Column(XElement element)
    {
        // Names are matched in lower case with underscores, for example "begin_time" and
        // "meta_data_first_record"; a differently named element leaves its property null.
        return new Column
        {
            Name = element.Element("name")?.Value,
            Size = element.Element("size")?.Value,
            Type = element.Element("type")?.Value,
            Begintime = element.Element("begin_time")?.Value,
            Metadatafirstrecord = element.Element("meta_data_first_record")?.Value
        };
    }
}
