/*
 * Exposes the G64 file format: it recognizes candidate streams and runs the injected file parser
 * over a file to produce a parse result.
 */
using System.IO.Compression;
using System.IO.Packaging;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.Utilities;
using FuzzyByteArray = INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding.FuzzyByteArray;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

public class G64Format : IFileFormat
{
    public G64Format(IG64FileParser fileParser)
    {
        this.FileParser = fileParser ?? throw new ArgumentNullException(nameof(fileParser));
    }

    private IG64FileParser FileParser { get; }

    public string Name => "G64";

    public IEnumerable<string> KnownExtensions => ["g64", "g64a"];

    public static ReadOnlyMemory<byte> GenetecPattern { get; } = "Genetec Omnicast"u8.ToArray();

    public virtual Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        var filePath = nodeData.FilePath;

        // The file stays open only for this call; ToList forces all parsing to finish before it
        // closes, and the result is returned already completed.
        using var file = File.OpenRead(filePath);
        var parseResult = this.FileParser.Parse([(Path.GetFileName(filePath), file)], options).ToList();
        var result = new CalreroParseResult(filePath)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = parseResult,
        };

        return Task.FromResult(result);
    }

    public bool Supports(Stream stream)
    {
        if (stream.IsZipFile())
        {
            return false;
        }

        // Zip archives are rejected first; otherwise a stream is supported when the marker text
        // appears within bytes 0 to 160.
        return CustomParserHelpers.ContainsPattern(stream, GenetecPattern.Span, (0L, 160L));
    }
}
