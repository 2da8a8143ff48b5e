using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

/// <summary>
/// Represents the information about an offline source in the Calrero Blk file.
/// </summary>
public record OfflineSourceInfo
{
    /// <summary>
    /// Gets the source id of the offline source.
    /// </summary>
    public string? SourceId { get; init; }

    /// <summary>
    /// Gets the bank path of the offline source.
    /// </summary>
    public string? BankPath { get; init; }

    /// <summary>
    /// Parses an <see cref="XElement"/> into an <see cref="OfflineSourceInfo"/> instance.
    /// </summary>
    /// <param name="element">The <see cref="XElement"/> to parse.</param>
    public static implicit operator OfflineSourceInfo(XElement element)
    {
        // A missing child leaves its property null rather than throwing, so callers must handle
        // null ids and paths.
        return new OfflineSourceInfo
        {
            SourceId = element.Element("SourceId")?.Value,
            BankPath = element.Element("BankPath")?.Value
        };
    }
}
