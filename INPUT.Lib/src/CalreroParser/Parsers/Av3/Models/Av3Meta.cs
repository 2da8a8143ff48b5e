using System.Xml.Linq;

namespace INPUT.Lib.CalreroParser.Parsers.Av3.Models;

/// <summary>
/// The "…m.xml" metadata written beside AV3 bodies: the event it belongs to and the files it lists.
/// </summary>
public record Av3Meta
{
    public string? EventId { get; init; }

    public IReadOnlyList<Av3File?> Files { get; init; } = [];

    /// <summary>
    /// A file that is not readable XML gives no event id, so it is not grouped. The event id is the first EventId element;
    /// a listed file is any element with an F-Name child (see <see cref="Av3File"/>).
    /// </summary>
    public static Av3Meta Load(FileInfo file)
    {
        XDocument document;

        try
        {
            document = XDocument.Load(file.FullName);
        }
        catch (Exception e) when (e is System.Xml.XmlException or IOException)
        {
            return new Av3Meta();
        }

        return new Av3Meta
        {
            EventId = document.Descendants("EventId").FirstOrDefault()?.Value,
            Files = [.. document.Descendants().Where(x => x.Element("F-Name") is not null).Select(x => (Av3File?)x)],
        };
    }
}
