/*
 * A deferrable message naming an index and a file path.
 */
using INPUT.Lib.Indexing;

namespace INPUT.Lib.Messages;

public record UpdateWithLoadedFramesMessage( IIndex Index, string FilePath ) : DeferrableMessage;
