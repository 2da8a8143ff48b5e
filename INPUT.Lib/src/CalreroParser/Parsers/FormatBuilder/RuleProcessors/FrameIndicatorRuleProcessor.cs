/*
 * Scans a stream in 4096-byte chunks for the indicator bytes of every rule that has them, and
 * produces frames lazily. For each chunk it finds the nearest indicator matches and checks each
 * candidate with its rule's if-then function. It builds a frame from the first candidate that
 * passes and jumps to the frame's next search start. Running frame and I-frame counters and the
 * previous-frame link carry over from frame to frame. When nothing in a chunk passes, it re-reads
 * with an overlap so that an indicator split across two chunks is still found.
 */
using INPUT.Lib.Extensions;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Carving;
using Microsoft.Extensions.Primitives;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.RuleProcessors;

public record FrameIndicatorRuleProcessor(FormatBuilder FormatBuilder)
{
    /// <summary>
    /// One scratch frame per thread is reused for the if-then checks, which avoids allocating a
    /// frame for every candidate.
    /// </summary>
    private static ThreadLocal<CalreroParsedFrame> CheckIfThenFrames { get; } = new (() => new CalreroParsedFrame());

    /// <summary>
    /// The scan stops at the first frame whose offset reaches maxBytes. Cancellation is checked
    /// each time a frame is pulled.
    /// </summary>
    public IEnumerable<CalreroParsedFrame> Process(Stream stream, double maxBytes, bool isFormatBuilderMode, CancellationToken token)
    {
        return Frames(stream, isFormatBuilderMode, token)
            .TakeWhile(x =>
            {
                token.ThrowIfCancellationRequested();
                return x.OriginalOffset < maxBytes;
            });
    }

    private IEnumerable<CalreroParsedFrame> Frames(Stream stream, bool isFormatBuilderMode, CancellationToken token)
    {
        var buffer = new byte[4096];


        var knownFrameIndex = 1;
        var knownIFrameIndex = 1;
        CalreroParsedFrame? prevFrame = null;

        IReadOnlyList<FormatBuilderRule> rules = [
            .. FormatBuilder.Rules.Where(x => x.FrameIndicatorBytes is { Length: > 0 })
        ];

        // Longest indicator length, or 0 with no rules. This is the overlap kept when reading on
        // past a chunk with no accepted match.
        var maxLength = rules.Select(x => x.FrameIndicatorBytes?.Length ?? 0).DefaultIfEmpty(0).Max();

        while (stream.Position < stream.Length)
        {
            token.ThrowIfCancellationRequested();
            var chunkOffset = stream.Position;

            var chunk = buffer.AsMemory(start: 0, stream.Read(buffer));


            while (chunk.Length > 0)
            {
                token.ThrowIfCancellationRequested();

                var maxDistance = chunk.Length;

                IReadOnlyList<(FormatBuilderRule rule, int offset)> orderedRules = [.. rules
                    .Select(rule =>
                    {
                        // Each found match shrinks the search window to end where that match ends,
                        // so later rules only look earlier. For example, a match at offset 100
                        // with 4 bytes limits the next rules to bytes 0 to 103.
                        var foundOffset = chunk.Slice(0, maxDistance).Span.IndexOf(rule.FrameIndicatorBytes);

                        if (foundOffset >= 0)
                        {
                            maxDistance = foundOffset + rule.FrameIndicatorBytes.Length;
                        }

                        return (rule, offset: foundOffset);
                    })
                    .Where(x => x.offset >= 0)
                    .OrderBy(x => x.offset)
                    .ThenBy(x => x.rule.FrameType is { } type and not CalreroParsedFrame.FrameTypes.Unknown ? (int)type : int.MaxValue)];

                var pair = orderedRules
                    .FirstOrDefault(pair =>
                    {
                        var checkFrame = CheckIfThenFrames.Value ??= new CalreroParsedFrame();
                        // The scratch frame is placed at the candidate's absolute offset so that
                        // the if-then function reads from the right place.
                        checkFrame.OriginalOffset = checkFrame.BytePosition = chunkOffset + pair.offset;
                        return pair.rule.FrameIfThenFunction.Invoke.Invoke(stream, checkFrame);
                    });

                var rule = pair.rule;
                var offsetRelative = pair.offset;

                // FirstOrDefault on a tuple gives a null rule when no candidate passes.
                if (rule is null)
                {
                    if (orderedRules.Count > 0)
                    {
                        var maxOffset = orderedRules.Max(x => x.offset);

                        if (maxOffset >= 0)
                        {
                            // Skips past the farthest candidate and searches the rest of the same
                            // chunk.
                            chunk = chunk[(maxOffset + 1)..];
                            chunkOffset += maxOffset + 1;
                            continue;
                        }
                    }

                    if (chunkOffset + chunk.Length >= stream.Length)
                    {
                        yield break;
                    }

                    // Backs up by maxLength from the chunk end before the next read. For example,
                    // a chunk at 0 with 4096 bytes and a 4-byte longest indicator continues
                    // reading at 4092.
                    stream.Position = (chunkOffset + chunk.Length) - maxLength;
                    break;
                }

                var originalOffset = chunkOffset + offsetRelative;

                var frame = new CalreroParsedFrame
                {
                    Index = knownFrameIndex,
                    IFrameIndex = knownIFrameIndex,
                    OriginalOffset = originalOffset,
                    BytePosition = originalOffset,
                    PreviousFrame = prevFrame
                };

                try
                {
                    frame.Process(rule, stream);
                }
                catch (EndOfStreamException)
                {
                    // A frame that runs past the end of the stream abandons this chunk. The outer
                    // loop then resumes from wherever the stream was left.
                    break;
                }


                // Clamping to at least originalOffset + 1 makes the scan always advance. For
                // example, a frame at 8200 with no next start, in a chunk at 8192, gives a
                // relative offset of 9.
                var nextOffsetRelative = (int)((frame.NextFrameSearchStart ?? originalOffset).Clamp(originalOffset + 1, long.MaxValue) - chunkOffset);


                // Unknown frames are yielded only in format-builder mode. The position is restored
                // after the yield because the consumer may move the stream.
                if (isFormatBuilderMode || frame.FrameType is not CalreroParsedFrame.FrameTypes.Unknown)
                {
                    var seekPosition = stream.Position;
                    yield return frame;
                    stream.Position = seekPosition;
                }

                // The I-frame counter moves on only after a complete video frame.
                if (frame is { FrameType: CalreroParsedFrame.FrameTypes.Video, IsPartial: false }) knownIFrameIndex = frame.IFrameIndex + 1;
                // Unknown frames neither advance the frame index nor become the previous frame.
                if (frame.FrameType is not CalreroParsedFrame.FrameTypes.Unknown)
                {
                    knownFrameIndex++;
                    prevFrame = frame;
                }

                // A next start beyond this chunk triggers a seek and a fresh read; otherwise the
                // chunk view slides forward.
                if (nextOffsetRelative >= chunk.Length)
                {
                    stream.Position = chunkOffset + nextOffsetRelative;
                    break;
                }

                chunk = chunk[nextOffsetRelative..];
                chunkOffset += nextOffsetRelative;
            }
        }

    }




}
