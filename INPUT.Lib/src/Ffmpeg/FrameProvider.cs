/*
 * Decodes video frames around a requested target for frame stepping. GetFramesForStepping opens
 * the file, takes a frame stream from SeekToTargetFrame that begins at the target, and wraps each
 * frame until enough key frames and frames past the target have been delivered. SeekToTargetFrame
 * repeatedly seeks, reads forward and compares each frame with the target through CompareFrames,
 * building an earlier seek whenever a pass lands past the target. The fallback seek positions are
 * kept as running minimums, and a seek that reaches the start of the stream is allowed once before
 * the search gives up.
 */
using System.Runtime.CompilerServices;
using INPUT.Lib.Indexing;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Utilities;
using Norderio.Ffmpeg;
using Norderio.Ffmpeg.Codec;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models.Framing;
using Frame = Norderio.Ffmpeg.Util.Frame;

namespace INPUT.Lib.Ffmpeg;

public class FrameProvider : IFrameProvider
{
    /// <summary>
    /// Minimum backward step in bytes when computing the next byte seek; a frame at 5,000,000 with
    /// a 20,000-byte packet gives a fallback of 3,976,000.
    /// </summary>
    private const long ByteSeekAdjustAmount = 1024000;

    private readonly IManagedFfmpegService _FfmpegService;

    public FrameProvider(IManagedFfmpegService ffmpegService)
    {
        _FfmpegService = ffmpegService ?? throw new ArgumentNullException(nameof(ffmpegService));
    }

    public IEnumerable<AvFrameWrapper> GetFramesForStepping(
        AvFrameWrapperCacheRequest request,
        CancellationToken token)
    {
        // Checked outside the iterator so a null request throws at the call itself, not on first
        // enumeration.
        ArgumentNullException.ThrowIfNull(request);
        return GetFramesForSteppingImpl(request, token);
    }

    private IEnumerable<AvFrameWrapper> GetFramesForSteppingImpl(
        AvFrameWrapperCacheRequest request,
        CancellationToken token)
    {
        using IFfmpegContext? fileContext = _FfmpegService.LoadFile(request.VideoFile, request.StreamIndex);
        // A file that cannot be loaded produces an empty sequence rather than an error.
        if (fileContext == null) yield break;

        using CancellationTokenSource timeoutCancellation = CancellationTokenSource.CreateLinkedTokenSource(token);
        // Bounds the whole stepping read to 15 seconds on top of the caller's token; the check
        // inside the loop throws OperationCanceledException once it expires.
        timeoutCancellation.CancelAfter(TimeSpan.FromSeconds(15));
        CancellationToken holdingCancellation = timeoutCancellation.Token;

        Rational timeBase = fileContext.GetTimeBase();
        var seekOperation = request.GetSeekOperation(timeBase);
        var tempFrame = new Models.Framing.Frame(0, request.SeekTarget.BytePosition,
            request.SeekTarget.BytePosition, 0,
            request.SeekTarget.Pts, "I", request.StreamIndex);

        // framesInGop counts every frame yielded by this call, and adjustedTarget is fixed from
        // the first decoded frame, the one the seek landed on, and shared by all wrappers.
        int framesInGop = 0;
        Models.Framing.Frame? adjustedTarget = null;

        AvFrameWrapper? framesProvidedCounter = null;
        bool passedTarget = false;
        int keyFramesSeen = 0;

        foreach (var seekedFrame in SeekToTargetFrame(fileContext, seekOperation, tempFrame, holdingCancellation)
                     .WithPixelFormat(PixelFormat.BGRA))
        {
            var frame = seekedFrame;
            // Seconds from stream start: the best-effort timestamp converted with the time base,
            // minus the stream's start offset.
            var adjustedTimePosition =
                (frame.BestEffortTimestamp.ToTimeSpan(fileContext.GetTimeBase()).TotalSeconds -
                 fileContext.StreamStartTimeOffset);
            
            adjustedTarget ??= TempFrame(frame, adjustedTimePosition, request.StreamIndex);

            if (frame.IsKeyFrame) ++keyFramesSeen;
            

            // Checked before wrapping, so a timeout ends the enumeration with an exception rather
            // than a quietly shortened sequence.
            holdingCancellation.ThrowIfCancellationRequested();
            
            framesProvidedCounter = new AvFrameWrapper(ref frame, adjustedTarget, fileContext.GetTimeBase(), fileContext.StreamStartTimeOffset);
            ++framesInGop;
            yield return framesProvidedCounter;
            // Tested after the yield, so the target frame itself is always delivered before it
            // counts as passed.
            if (request.IsTargetFrame(framesProvidedCounter)) passedTarget = true;

            // Stops right after yielding a key frame once all five conditions hold; that key frame
            // has already been delivered, and this exit skips the IsLastFrame marking below.
            if (frame.IsKeyFrame &&
                keyFramesSeen >= request.GopCount && //   we've seen enough GOP 
                 !(request.TargetFrame.FrameType == "B" && passedTarget == false) && // Target was not reached yet and its a B Frame
                 framesInGop >= request.MinimumFrames && // Telling us how many frames it needs at a minimum to keep going
                 (passedTarget || frame.Position >= request.TargetFrame.BytePosition)) // frame is target or frame is after target byte position
            {
                yield break;
            }
        }

        // Reached only when the seek stream runs out; flags the final wrapper handed out.
        if (framesProvidedCounter != null)
            framesProvidedCounter.IsLastFrame = true;
    }

    /// <summary>
    /// Yields the target frame, or on a byte seek the frame nearest it, followed by every later
    /// frame of that pass. Each outer pass opens a fresh decode at seekOperation; if frames run
    /// past the target, a new, earlier seekOperation is built and the pass repeats. Cancellation
    /// ends the sequence silently.
    /// </summary>
    public virtual IEnumerable<Frame> SeekToTargetFrame(IFfmpegContext fileContext,
        SeekOperation seekOperation,
        Models.Framing.Frame targetFrame, CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(fileContext, nameof(fileContext));
        ArgumentNullException.ThrowIfNull(seekOperation, nameof(seekOperation));
        ArgumentNullException.ThrowIfNull(targetFrame, nameof(targetFrame));

        long earlierByte = long.MaxValue; // how many bytes to adjust earlier for next seek
        long earlierPts = long.MaxValue; // how many ms to adjust Pts earlier for next seek
        long lastPts = 0;   //  keep track of the last ms pts we've seen
        long previousDuration = 0; //  keep track of the keyframe duration we've seen
        // Permits one pass whose next seek point is at or before the start of the stream; a second
        // such pass ends the search.
        bool canRetryFromStart = true;

        while (true)
        {
            // Reset every pass because each new seek yields a fresh first frame.
            bool sawFirstFrameAfterSeek = true;
            Frame? frameBefore = null;
            // Disposes whatever frame frameBefore holds when this pass ends; the lambda reads the
            // variable at that moment, so later reassignments are covered.
            using var _ = new DisposableCallback(() => frameBefore?.Dispose());
            Seek result = Seek.None;
            int seeksContinued = 0;

            // A new decode enumerator for each pass, disposed when the pass ends.
            using var frames = _FfmpegService.GetVideoFrames(fileContext.FileContext, seekOperation).GetEnumerator();
            while (frames.MoveNext())
            {
                if (token.IsCancellationRequested) yield break;

                var frame = frames.Current;
                
                // lastPts is reseeded from the first frame of each pass, so previousDuration is
                // measured only within the pass.
                if (sawFirstFrameAfterSeek)
                    lastPts = frame.GetPresentationTime();

                // CompareFrames returns 1 before the target, 0 on it and -1 past it.
                var framesUntilTarget = CompareFrames(frame, targetFrame, seekOperation.SeekType);
                if (framesUntilTarget == 0) //  the current frame is the frame we want
                {
                    // From here the rest of the pass is passed through unchanged and the search
                    // ends.
                    yield return frame;
                    while (frames.MoveNext()) yield return frames.Current;
                    yield break;
                }

                if (framesUntilTarget < 0) //  the current frame is past the frame we want
                {
                    // Counts frames read past the target in this pass; only the first of them is
                    // eligible for the closest-frame choice below.
                    ++seeksContinued;
                    
                    // first frame past the target on a byte seek.
                    // we need to check the frame before to determine which one is the target frame.
                    if (seekOperation.SeekType == SeekType.BytePosition && 
                         !sawFirstFrameAfterSeek && 
                         seeksContinued == 1 &&
                         frameBefore.HasValue )
                    {
                        var frameAtMax = frameBefore.GetValueOrDefault();
                        // Picks the nearer of the two frames around the target byte, e.g. target
                        // 1000, previous 900, current 1200 gives distances 100 and 200, so the
                        // previous frame wins; a tie keeps the current frame.
                        if (Math.Abs(frameAtMax.Position - targetFrame.BytePosition) < Math.Abs(frame.Position - targetFrame.BytePosition))
                        {
                            yield return frameAtMax; // previous frame was closer.
                            while (frames.MoveNext()) yield return frames.Current;
                            yield break;
                       }
                    yield return frame; //  previous frame was not closer
                    while (frames.MoveNext()) yield return frames.Current;
                    yield break;
                    }
                }

                bool isKeyFrame = frame.IsKeyFrame;

                // A past-target key frame, or more than 30 past-target frames in this pass, forces
                // an earlier seek; otherwise reading continues.
                switch (framesUntilTarget)
                {
                    //  the target frame has been found without seeking backwards at least once
                    case 0:
                        result = Seek.Stop;
                        break;
                    case < 0 when isKeyFrame:
                        result = Seek.Earlier;
                        break;
                    case < 0:
                    {
                        if (seeksContinued > 30)
                        {
                            result = Seek.Earlier;
                        }
                        else
                        {
                            result = Seek.Continue;
                        }
                        break;
                    }
                    default:
                        result = Seek.Continue;
                        break;
                }

                // the PTS of the first frame after seek is not reliable.
                if (sawFirstFrameAfterSeek)
                    result = Seek.Continue;

                sawFirstFrameAfterSeek = false;

                    //  we need to keep track of the smallest time adjust amount or small value
                    // that will move seek backwards
                    earlierByte =
                        Math.Min(earlierByte, frame.Position - Math.Max(frame.PacketSize, ByteSeekAdjustAmount));
                    // Keeps the byte fallback non-negative; together with the running minimum
                    // above, it never grows across frames or passes.
                    earlierByte = earlierByte >= 0 ? earlierByte : 0;

                    // PTS fallback is a running minimum of each frame's time minus the larger of
                    // its duration and the previous gap; e.g. pts 9000, duration 3000 and gap 1500
                    // give 6000.
                    earlierPts = Math.Min(earlierPts,
                        frame.GetPresentationTime() - Math.Max(frame.Duration, previousDuration));
                    // Key frame durations are inconsistent!  
                    if (frame.Duration < previousDuration * 30 && result == Seek.Earlier)
                        earlierPts -= previousDuration * 30;

                    // Gap to the previous frame's time, used as the duration estimate for the next
                    // frame and for the extra pull-back after the pass.
                    previousDuration = Math.Abs(frame.GetPresentationTime() - lastPts);
                    lastPts = frame.GetPresentationTime();

                    // Leaves the pass without keeping this frame, so frameBefore still holds the
                    // last frame read before it.
                    if (result == Seek.Earlier)
                        break;

                    //  Only keep the frame before the target frame
                    frameBefore?.Dispose();
                    frameBefore = frame.MoveRef();
            }

            // Cancellation during or after the pass ends the sequence without reseeking.
            if (token.IsCancellationRequested)  yield break;
            
            // A pass that did not force Earlier retries only if it had read past the target,
            // pulling the PTS fallback back by 30 gaps; a pass that never passed the target,
            // including one that decoded nothing, ends the sequence.
            if (result != Seek.Earlier)
            {
                if (seeksContinued > 0)
                {
                    earlierPts -= previousDuration * 30;
                }
                else
                    yield break;
            }

                // e.g. a byte fallback clamped to 0 seeks from 0 once; if that pass again needs an
                // earlier seek, enumeration stops.
                if (HasSeekedForwardsTooFar(seekOperation.SeekType, earlierByte, earlierPts, fileContext))
                {
                    if (!canRetryFromStart)
                        yield break;
                    canRetryFromStart = false;
                }
                
                // A byte fallback that would not move before the current seek point is pushed back
                // a further ByteSeekAdjustAmount, e.g. current 2,000,000 and fallback 2,500,000
                // give 1,476,000; both modes clamp at zero and an unknown seek type throws.
                seekOperation = seekOperation.SeekType switch
                {
                    SeekType.BytePosition => SeekOperation.ByteSeek(
                        Math.Max(0, earlierByte >= seekOperation.GetBytePosition()
                            ? earlierByte - ByteSeekAdjustAmount
                            : earlierByte), seekOperation.StreamIndex),
                    SeekType.Pts => SeekOperation.PtsSeek(
                        Math.Max(0, earlierPts), seekOperation.StreamIndex),
                    _ => throw new InvalidOperationException()
                };
        }
    }



    /// <summary>
    /// Outcome of the latest frame in a pass: Earlier ends the pass to reseek, Continue keeps
    /// reading, and None remains when the pass decoded nothing.
    /// </summary>
    private enum Seek
    {
        None,
        Earlier,
        Continue,
        Stop
    }

    internal static Models.Framing.Frame TempFrame(Frame frame, Double adjustedTimePosition, int streamIndex)
    {
        var frameType = frame.PictureType.GetDisplayString();
        if (string.IsNullOrEmpty(frameType) && frame.IsKeyFrame) frameType = PictureType.I.GetDisplayString();
        return new TempFrame
        {
            BytePosition = frame.Position,
            AdjustedTimePosition = adjustedTimePosition,
            Pts = frame.Pts != Constants.NoPtsValue ? frame.Pts : frame.BestEffortTimestamp,
            FrameType = frameType,
            Index = -1,
            StreamIndex = streamIndex
        };
    }

    /// <summary>
    /// True when the next seek point is at or before the beginning: a PTS at or below the stream's
    /// starting PTS, or a byte position of zero or less.
    /// </summary>
    internal static bool HasSeekedForwardsTooFar(SeekType seekType, long bytePosition, long pts,
        IFfmpegContext fileContext)
    {
        return seekType switch
        {
            SeekType.Pts => pts <= fileContext.GetStartingPts(),
            SeekType.BytePosition => bytePosition <= 0,
            _ => throw new InvalidOperationException("Invalid seek mode")
        };
    }

    /// <summary>
    /// Returns 1 while the frame is before the target, 0 on it and -1 past it; e.g. in PTS mode a
    /// frame time of 900 against a target of 1000 gives -100, so 1. In PTS mode an exact
    /// byte-position match counts as the target whatever its time, and an unknown seek type gives
    /// -1, so it reads as before the target.
    /// </summary>
    internal static int CompareFrames(Frame frame, Models.Framing.Frame targetFrame,
        SeekType seekType)
    {
        long distance = seekType switch
        {
            SeekType.Pts => targetFrame.Pts is {} targetPts 
                ? targetFrame.BytePosition == frame.Position ? 0 : frame.GetPresentationTime() - targetPts
                : throw new InvalidOperationException("targetFrame has no Pts on time seeking file"),
            SeekType.BytePosition => frame.Position - targetFrame.BytePosition,
            _ => -1
        };

        return distance switch
        {
            < 0 => 1,
            0 => 0,
            > 0 => -1
        };
    }
}
