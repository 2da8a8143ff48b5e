using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using INPUT.Lib.NodeData;

namespace INPUT.Lib.CalreroParser;

public interface ICalreroParser
{
    /// <summary>
    /// Only detects the format without parsing the data.
    /// </summary>
    CalreroParseResult.ParseResultStatus Detect(BaseFileInputNodeData fileInputNodeData);

    Task<CalreroParseResult> Parse(
        ParserMergeRequest request,
        IProgress<ProcessingProgress>? progress = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Parses the input and writes one (or more) <see cref="CalreroParseResult"/> per
    /// contiguous recording session. For file-sequenced inputs (e.g. Guardian) a new
    /// session output is started when consecutive video (or video + accelerometer) files
    /// have a timestamp gap larger than <see cref="ParserMergeRequest.SplitGapThreshold"/>.
    /// Non-split formats (Fl4, dashcam QBX, G64, Synetics, Airship, ...) always produce
    /// exactly one output shaped like <see cref="Parse"/>.
    /// </summary>
    Task<IReadOnlyList<CalreroParseResult>> ParseSplit(
        ParserMergeRequest request,
        IProgress<ProcessingProgress>? progress = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Parses the input into the same per-stream
    /// <see cref="CalreroParsedSegment"/> list that <see cref="Parse"/> produces,
    /// but writes each segment to its own file inside
    /// <paramref name="tempDirectory"/> and does NOT merge them. The returned
    /// segments' <see cref="CalreroParsedSegment.StreamPath"/> points at the
    /// temp file; the caller is responsible for deleting
    /// <paramref name="tempDirectory"/> when done.
    /// <para>
    /// Used by the main thread to dump per-stream content (the exact bytes
    /// consumed by each destination's format parser) back into the
    /// data-tree filesystem on initial import, so every uploaded video's
    /// raw source bytes live alongside its other logical products. The
    /// actual video/audio/GPS outputs are still produced by re-running
    /// <see cref="Parse"/> on a per-node basis when an ExportTranscode /
    /// ExportMerge operation actually demands them, but the same parser
    /// flow guarantees the per-stream content matches byte-for-byte.
    /// </para>
    /// </summary>
    Task<IReadOnlyList<CalreroParsedSegment>> ParseSegments(
        BaseFileInputNodeData fileInputNodeData,
        DirectoryInfo tempDirectory,
        IProgress<ProcessingProgress>? progress = null,
        CancellationToken cancellationToken = default);
}
