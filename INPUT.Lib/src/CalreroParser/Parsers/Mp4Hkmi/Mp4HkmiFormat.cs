/*
 * Makes a copy of an MP4 file in which the data of each track with an empty chunk-offset table is
 * overwritten with zeroes. Supports first checks two fixed header patterns, at offsets 4 and 16,
 * and then requires at least one such track. Tracks parses the box tree once, then lazily parses
 * one `trak` element at a time from the same stream. Parse writes zeroes into the copy while that
 * enumeration is still running, so parsing and writing share one read-write stream and its
 * position.
 */
using System.Xml.XPath;
using CommunityToolkit.HighPerformance.Buffers;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.Mp4Hkmi;

public class Mp4HkmiFormat : IFileFormat
{
    public string Name { get; } = "mp4-HKMI";

    /// <summary>
    /// Return true if the stream is a valid mp4-HKMI stream with a track that has no chunk offsets.
    /// </summary>
    public bool Supports(Stream stream)
    {
        if (!stream.MatchesPattern("ftypmp42"u8, 4))
            return false;
        if (!stream.MatchesPattern("mp42isomHKMI"u8, 16))
            return false;
        return Tracks(stream).Any(x => x.Stco.Count == 0);
    }

    public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
    {
        if (!PathHelper.TryGetInfo(nodeData.FilePath, out var fileSystemInfo) || fileSystemInfo is not FileInfo fileInfo ||
            !fileInfo.Exists)
            throw new FileNotFoundException($"{Name} cannot convert.", nodeData.FilePath);

        var newFile = fileInfo.CopyTo(options.TemporaryDirectory.NewRandomFile().FullName);
        using var file = newFile.Open(FileMode.Open, FileAccess.ReadWrite);
        // The temporary copy is opened read-write so tracks can be parsed from it and patched in
        // the same pass; the input file is never modified.
        foreach (var track in Tracks(file))
        {
            options.Cancellation.ThrowIfCancellationRequested();
            // Tracks with a chunk-offset entry are skipped, as are tracks whose offset or length
            // did not parse.
            if (track is not {Stco.Count: 0, Offset: { } offset, Length: { } length})
                continue;

            // The buffer is allocated cleared, so its span is `length` zero bytes that overwrite
            // the whole track range starting at `offset`.
            using var zeroes = SpanOwner<byte>.Allocate((int)length, AllocationMode.Clear);
            file.Position = offset;
            file.Write(zeroes.Span);
        }

        // The result names the original file as its source and points `MergedFile` at the zeroed
        // copy.
        return Task.FromResult<CalreroParseResult>(new CalreroParseResult(fileInfo.FullName, null)
        {
            Status = CalreroParseResult.ParseResultStatus.Success,
            MergedFile = newFile.FullName
        });
    }

    private static IEnumerable<MpegTrack> Tracks(Stream stream)
    {
        var document = Mp4Document.Parse(stream);
        foreach (var trackElement in document.XPathSelectElements("//trak"))
        {
            var track = new MpegTrack(trackElement).Parse(stream);
            yield return track;
        }
    }
}
