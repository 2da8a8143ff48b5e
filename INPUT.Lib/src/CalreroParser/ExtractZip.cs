/*
 * Delegate for an awaitable, cancellable step that turns one FileInfo into an AggregatorItemBase.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.CalreroParser;

public delegate Task<AggregatorItemBase> ExtractZip(FileInfo file, CancellationToken cancellationToken);
