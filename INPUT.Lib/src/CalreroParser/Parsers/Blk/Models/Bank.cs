using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

/// <summary>
/// Represents a shadow *.bank file, which underpins every survey in Calrero.
/// </summary>
public record Bank
{
    /// <summary>
    /// Gets the tables contained with the *.bank file.
    /// </summary>
    public IReadOnlyList<Table> Tables { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Bank"/> class.
    /// </summary>
    public Bank()
    {
        // Starts empty so Tables is never null, even when a file fails to parse.
        Tables = Array.Empty<Table>();
    }

    /// <summary>
    /// Parses a *.bank file into a <see cref="Bank"/> instance.
    /// </summary>
    /// <param name="file">The file to parse.</param>
    public static Bank Load(FileInfo file)
    {
        // Only malformed XML is caught; a missing or unreadable file still throws from OpenRead.
        try
        {
            using var stream = file.OpenRead();
            var reader = XDocument.Load(stream);

            // The "//bank/table" path finds bank elements at any depth, so tables from nested
            // banks end up in one flat list.
            return new Bank
            {
                Tables = reader
                    .XPathSelectElements("//bank/table")
                    .Select(static x => (Table)x)
                    .ToList()
            };
        }
        catch (XmlException)
        {
            // Malformed XML gives an empty bank, which callers cannot tell apart from a file with
            // no tables.
            return new Bank();
        }
    }
}
