/*
 * Bundles an ITransientFrameSource with its FfmpegMetadata into one record, compared by value.
 */
using INPUT.Lib.Models;



namespace INPUT.Lib.Indexing;

public record IndexFrameSourceResult(
	ITransientFrameSource FrameSource,
	FfmpegMetadata        Metadata
);
