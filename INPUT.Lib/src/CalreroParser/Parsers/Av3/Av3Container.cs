using System.Buffers;
using System.Buffers.Binary;
using System.Xml.XPath;
using INPUT.Lib.CalreroParser.Mpeg4;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

/// <summary>
/// Holds the parsed MP4 box tree and one Av3Track per moov/trak element.
/// </summary>
internal class Av3Container
{
    public Mp4Document? Document { get; private init; }

    public IReadOnlyList<Av3Track> Tracks { get; private init; } = [];

    public static Av3Container Parse(FileInfo file)
    {
        using Stream stream = file.OpenRead();
        return Parse(stream);
    }

    public static Av3Container Parse(Stream stream)
    {
        // The same stream is reused by each track parse after the box tree has been read.
        var document = Mp4Document.Parse(stream);
        return new Av3Container
        {
            Document = document,
            Tracks =
            [
                ..document.XPathSelectElements("//moov/trak")
                .Select(t => new Av3Track(t).Parse(stream))
            ]
        };
    }
}
