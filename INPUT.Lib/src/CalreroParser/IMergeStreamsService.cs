/*
 * Awaitable merge over a CalreroParseResult that returns no value; progress and cancellation are
 * optional.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.CalreroParser;

public interface IMergeStreamsService
{
    Task MergeStreams(CalreroParseResult result, IProgress<ProcessingProgress>? progress = null, CancellationToken cancellationToken = default);
}
