using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

/// <summary>
/// Represents a shadow table as part of the *.bank file.
/// </summary>
public record Table
{
    /// <summary>
    /// Gets the table name.
    /// </summary>
    public string? Name { get; init; }

    /// <summary>
    /// Gets the size of the table.
    /// </summary>
    public string? Size { get; init; }

    /// <summary>
    /// Gets the collection of shadow <see cref="Column"/>s.
    /// </summary>
    public IReadOnlyList<Column> Columns { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Table"/> class.
    /// </summary>
    public Table()
    {
        // Keeps Columns non-null for tables built without the XML conversion.
        Columns = Array.Empty<Column>();
    }

    /// <summary>
    /// Parses an <see cref="XElement"/> instance into a shadow <see cref="Table"/>.
    /// </summary>
    public static implicit operator Table(XElement element)
    {
        // Only direct "column" children are read, in document order; Size stays text and is never
        // parsed as a number.
        return new Table
        {
            Name = element.Element("name")?.Value,
            Size = element.Element("size")?.Value,
            Columns = element
                .Elements("column")
                .Select(x => (Column)x)
                .ToList()
        };
    }
}
