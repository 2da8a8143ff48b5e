/*
 * Bundles one content type's writer, segment and parser, so the file parser can keep them together
 * and deconstruct them as a tuple.
 */
using INPUT.Lib.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal class G64StreamOutput : Disposable
{
    public G64StreamOutput(IG64FrameWriter? context, CalreroParsedSegment segment, G64StreamParserBase? parser)
    {
        Context = context;
        Segment = segment;
        Parser = parser;
    }

    public IG64FrameWriter? Context { get; }

    public CalreroParsedSegment Segment { get; }

    public G64StreamParserBase? Parser { get; }

    /// <summary>
    /// Only the writer is released; the segment and parser stay usable after disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Context?.Dispose();
        }
    }

    public void Deconstruct(out IG64FrameWriter? stream, out CalreroParsedSegment segment, out G64StreamParserBase? parser)
    {
        stream = Context;
        segment = Segment;
        parser = Parser;
    }
}
