/*
 * Rewinds the input and yields frames from a frame-indicator rule processor built from the format.
 */
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.RuleProcessors;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

public class FormatBuilderFrameProcessor : IFrameProcessor
{
    public IEnumerable<CalreroParsedFrame> Process(Stream stream, FormatBuilder format,
        CancellationToken token)
    {
        // Being an iterator, nothing here runs until enumeration starts, and parsing always begins
        // at offset zero.
        stream.Position = 0;

        // The scope stays open until enumeration ends or the enumerator is disposed.
        using var _ = CountingChannelNumber.Use();

        var frameIndicatorProcessor = new FrameIndicatorRuleProcessor(format);
        var output = new List<CalreroParsedFrame>();

        double progressTotal = 100.0;

        // A 2048-byte stream gives 204800.
        var localStreamLength = stream.Length * progressTotal;

        foreach (var frame in frameIndicatorProcessor.Process(stream, localStreamLength, false, token))
        {
            yield return frame;
        }
    }
}
