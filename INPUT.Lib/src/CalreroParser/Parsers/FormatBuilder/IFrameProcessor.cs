/*
 * Produces parsed frames from a stream as laid out by a FormatBuilder, and takes a cancellation
 * token.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder;

public interface IFrameProcessor
{
    IEnumerable<CalreroParsedFrame> Process(Stream stream, FormatBuilder format, CancellationToken token);
}
