/*
 * Batch of frames belonging to one stream, identified by stream index.
 */
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

public record IndexFrameSet(Int32 StreamIndex, IReadOnlyList<Frame> Frames);
