/*
 * Contract for asynchronously grouping file paths into a single AggregatorResult, with a
 * cancellation token on both overloads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.CalreroParser.Parsers;

namespace INPUT.Lib.CalreroParser;

public interface IFileAggregator
{
    Task<AggregatorResult> AggregateFiles(
        IEnumerable<string> paths,
        CancellationToken cancellationToken);

    /// <summary>
    /// Same as the first overload, but also takes a Predicate&lt;string&gt; over the path strings.
    /// </summary>
    Task<AggregatorResult> AggregateFiles(
        IEnumerable<string> paths,
        Predicate<string> predicate,
        CancellationToken cancellationToken);
}
