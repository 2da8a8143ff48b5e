/*
 * Recognizes Valerus MP4 files and turns them into Calrero segments using a timestamp read from
 * the metadata track. Supports and ParseIndex both parse the stream into an XML view of its atoms.
 * ParseIndex finds the sample-to-chunk and chunk-offset tables of the track with a null media
 * header and reads its timestamps. Parse takes the first timestamp and passes it, with the same
 * stream, to the segment conversion.
 */
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Norderio;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;

namespace INPUT.Lib.CalreroParser.Parsers.Valerus;

public class ValerusParser : IFileFormat
{
    public ValerusParser(ILogger<ValerusParser> logger) => Logger = logger;
    private ILogger<ValerusParser> Logger { get; }
    public string Name => "Valerus";

    public bool Supports(Stream stream)
    {
        // An MP4 file has the ftyp box type right after its 4-byte size, so anything else is
        // rejected before the full parse.
        if (!stream.MatchesPattern("ftyp"u8, 4)) return false;

        try
        {
            var document = Mp4Document.Parse(stream);

            var element = document.Root?.Element("vcon");

            return element is not null;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Failed to parse Valerus container.");
            return false;
        }
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!(PathHelper.TryGetInfo(nodeData.FilePath, out var info) && info is FileInfo file && file.Exists))
            throw new InvalidOperationException(Name + " cannot convert " + nodeData.FilePath);

        using var stream = file.OpenRead();

        // ParseIndex is lazy, so First runs it only until the first timestamp has been read.
        var parsedSegments = ParseIndex(stream).First();

        return Task.FromResult(
            new CalreroParseResult(file.FullName)
            {
                Status = CalreroParseResult.ParseResultStatus.Success,
                MergedFile = file.FullName,
                ParsedSegments = [.. stream.ToCalreroSegments(parsedSegments, options.Cancellation)]
            });
    }

    private static IEnumerable<DateTime> ParseIndex(Stream stream)
    {
        var document = Mp4Document.Parse(stream);

        using var reader = new BigEndianReader(stream, Encoding.ASCII, true);

        var offset = DateTimeOffset.FromUnixTimeMilliseconds(0);

        var stsc = Atom<Stsc>(stream, document, "//trak[.//nmhd]//stsc");

        var stco = Atom<Stco>(stream, document, "//trak[.//nmhd]//stco");

        // Exactly one stsc entry and one chunk offset are required, so all samples sit in a single
        // chunk.
        Guard.HasSizeEqualTo(stsc.Values, 1, nameof(stsc) + "." + nameof(stsc.Values));
        Guard.HasSizeEqualTo(stco.Values, 1, nameof(stco) + "." + nameof(stco.Values));

        var (_, samplesPerChunk) = stsc.Values.Single();


        var calreroChunkOffset = stco[0];

        stream.Position = calreroChunkOffset;

        for (int i = 0; i < samplesPerChunk; ++i)
        {
            var counter = reader.ReadInt64();

            // Each big-endian 64-bit value counts 100-nanosecond ticks since the Unix epoch; a
            // counter of 10,000,000 gives one second past it.
            var time = offset.AddTicks(counter);

            yield return time.UtcDateTime;
        }
    }

    private static TAtom Atom<TAtom>(
        Stream stream,
        XDocument document,
        string xpath)
        where TAtom : AtomBase<TAtom>
    {
        XElement? element = document.XPathSelectElement(xpath);

        Guard.IsNotNull(element);

        // TAtom needs a constructor taking the XElement; the new atom then reads its table from
        // the stream.
        object? atom = Activator.CreateInstance(typeof(TAtom), element);

        Guard.IsNotNull(atom);
        Guard.IsOfType<TAtom>(atom);

        return ((TAtom)atom).Parse(stream);
    }
}
