/*
 * Awaitable step yielding a nullable FileInfo from a CalreroParseResult; unlike the merge service,
 * progress and cancellation here are required arguments.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.CalreroParser;

public interface IPtsInjectService
{
    Task<FileInfo?> InjectPts(CalreroParseResult parseResult, IProgress<ProcessingProgress> progress, CancellationToken cancellationToken);
}
