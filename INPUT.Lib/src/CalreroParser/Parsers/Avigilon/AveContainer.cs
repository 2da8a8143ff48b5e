/*
 * Loads an AVE recording by first parsing the stream into an Mp4Document, then building hardware
 * and recording-chunk models from XPath queries over it. Each model's Parse reads from the same
 * stream, so the stream must stay open until construction finishes.
 */
using System.Xml.XPath;
using INPUT.Lib.CalreroParser.Mpeg4;

namespace INPUT.Lib.CalreroParser.Parsers.Avigilon;

internal class AveContainer
{
    public static AveContainer Parse(FileInfo file)
    {
        // The stream is disposed on return; the ToList calls in the Stream overload run all model
        // parsing before that happens.
        using var stream = file.OpenRead();

        return Parse(stream);
    }

    public static AveContainer Parse(Stream stream)
    {
        var document = Mp4Document.Parse(stream);

        return new()
        {
            Document = document,
            Hardware = document
                .XPathSelectElements($"//expc/root")
                .Select(x => new Models.Hardware(x).Parse(stream))
                .ToList(),
            Chunks = document
                .XPathSelectElements($"//recc")
                .Select(x => new Models.RecordingChunk(x).Parse(stream))
                .ToList(),
        };
    }

    public Mp4Document Document { get; private init; } = null!;

    public IReadOnlyList<Models.Hardware> Hardware { get; private init; } = Array.Empty<Models.Hardware>();
    public IReadOnlyList<Models.SampleData> Samples { get; private init; } = Array.Empty<Models.SampleData>();
    public IReadOnlyList<Models.RecordingChunk> Chunks { get; private init; } = Array.Empty<Models.RecordingChunk>();
}

internal static class AveExtensions
{
    /// <summary>
    /// Example: 1_500_000_000 ns becomes 1_500 ms after integer division, so sub-millisecond
    /// precision is dropped; the result is a UTC DateTime and is never null.
    /// </summary>
    public static DateTime? ToAvigilonDateTime(this long value)
    {
        // value is time in nanoseconds
        return DateTimeOffset.FromUnixTimeMilliseconds(value / 1_000_000).UtcDateTime;
    }
}
