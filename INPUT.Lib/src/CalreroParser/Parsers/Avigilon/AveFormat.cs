/*
 * Recognises and converts Avigilon AVE files. Supports first checks a byte signature, then parses
 * the whole container and requires at least one recc element; any parse exception is logged and
 * reported as unsupported. Parse opens the file, builds an AveContainer, requires at least one
 * chunk, and passes the container to the DatpParser extension to produce segments.
 */
using System.Xml.XPath;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon;

public class AveFormat : IFileFormat
{
    public AveFormat(ILogger<AveFormat> logger)
    {
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public string Name => "Avigilon";

    public IEnumerable<string> KnownExtensions => ["ave"];

    private ILogger<AveFormat> Logger { get; }

    public bool Supports(Stream stream)
    {
        if (!stream.MatchesPattern("avfs"u8, 4))
        {
            return false;
        }

        try
        {
            var root = Mp4Document.Parse(stream);
            var chunks = root.XPathSelectElement("//recc");

            if (chunks is null)
            {
                return false;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Failed to parse AVE container.");

            return false;
        }

        return true;
    }

    public Task<CalreroParseResult> Parse(NodeData.BaseFileInputNodeData nodeData, FormatBuilder.FormatCarvingOptions options)
    {
        // A missing path or a path that is not an existing file, such as a directory, ends in
        // FileNotFoundException.
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) || info is not FileInfo { Exists: true } file)
        {
            throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);
        }

        using var stream = file.OpenRead();

        var document = AveContainer.Parse(stream);

        // Guard throws when the container has no recording chunks, so an empty recording never
        // yields a Success result.
        Guard.HasSizeGreaterThan(document.Chunks, 0);

        // All work is done synchronously, and ToList forces segment creation while the stream is
        // still open.
        return Task.FromResult(new CalreroParseResult(file.FullName)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            ParsedSegments = document.Parse(stream, options, options.Cancellation).ToList(),
        });
    }
}
