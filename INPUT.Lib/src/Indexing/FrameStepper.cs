/*
 * Serves single video frames and steps forward or backward through them by decoding whole groups
 * of pictures (GOPs) into a shared GopCache. Callers put cache requests on a blocking queue, and
 * one background consumer started in the constructor takes them in order, decodes each through the
 * frame provider and sets the request's frame and completion results. StepAsync tries the cache
 * first; on a miss it finds the seek key frame, queues a decode, waits for the target frame and
 * then starts a background prefetch of earlier or later GOPs. Initialize or GetFrame must run
 * before stepping, Reset drops queued work, and CompleteAsync drains the queue.
 */
using INPUT.Lib.Cache;
using INPUT.Lib.Extensions;
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace INPUT.Lib.Indexing;

public class FrameStepper : Disposable, IFrameStepper {
    /// <summary>
    /// Cap on the GOPs CachePreviousGops walks back: one call before its loop plus three loop
    /// passes gives at most four earlier GOPs.
    /// </summary>
    private const int GopsBefore = 4;

    private readonly IFrameProvider _FrameProvider;
    private readonly IKeyFrameProvider _KeyFrameProvider;
    /// <summary>
    /// GetCurrentFrame and GetPreviousFrame add to this queue and EnsureCached is its only
    /// consumer. A default BlockingCollection is backed by a ConcurrentQueue, so requests are
    /// decoded first in, first out.
    /// </summary>
    private readonly BlockingCollection<AvFrameWrapperCacheRequest> _CacheRequests = new();
    private readonly ILogger<FrameStepper> _Logger;
    private readonly GopCache _GopCache = new (5);
    private readonly Task _EnsureCachedTask;
    /// <summary>
    /// Hands a token to each decode; Reset cancels through it so a running decode stops.
    /// </summary>
    private readonly CancellationManager _GetFramesCancellationManager = new();
    private bool _Initialized;
    private VideoFileInfo? _VideoFileInfo;
    private bool _IsDisposed;
    /// <summary>
    /// 0 or 1 flag set by CompareExchange so that at most one backward prefetch runs at a time.
    /// </summary>
    private int _PrependRunning;

    public FrameStepper(IFrameProvider frameProvider, IKeyFrameProvider keyFrameProvider, ILogger<FrameStepper> logger) {
        _FrameProvider = frameProvider ?? throw new ArgumentNullException(nameof(frameProvider));
        _KeyFrameProvider = keyFrameProvider ?? throw new ArgumentNullException(nameof(keyFrameProvider));
        _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _EnsureCachedTask = Task.Run(EnsureCached);
    }

    /// <summary>
    /// Runs once; later calls return at the guard.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (_IsDisposed) return;

        if (disposing) {
            _CacheRequests.Dispose();
        }

        _IsDisposed = true;
    }

    public async ValueTask CompleteAsync() {
        // After CompleteAdding the consuming loop ends once the queued items are handled, so the
        // await returns only when the queue is drained.
        _CacheRequests.CompleteAdding();
        await _EnsureCachedTask.ConfigureAwait(false);
    }

    public void Initialize(VideoFileInfo videoFileInfo) {
        // Reset runs first so GOPs and queued requests from an earlier file are not mixed with the
        // new one.
        Reset();
        _VideoFileInfo = videoFileInfo;
        _Initialized = true;
    }

    /// <summary>
    /// Asks the key frame provider where to seek for `from`. Callers pass 0 for the frame's own
    /// seek point and -1 when they need the GOP before it. Null input, a missing index or
    /// cancellation all give null, and cancellation is logged instead of rethrown.
    /// </summary>
    private async Task<Frame?> GetSeekFrame(Frame? from, int offset, CancellationToken token) {
        if (from is null || _VideoFileInfo?.Index is not { } index) return null;

        try {
            var keyFrameRequest = new KeyFrameRequest {
                Index = index,
                Frame = from,
                Offset = offset,
                SeekMode = _VideoFileInfo.Metadata.SeekMode
            };
            return await _KeyFrameProvider.GetSeekFrame(keyFrameRequest, token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) {
            Log.WarnCancelled(_Logger, nameof(GetSeekFrame));
        }

        return null;
    }

    /// <summary>
    /// Queues a decode from the seek target and waits only for the target frame, not the whole GOP.
    /// The request is returned as well, so callers can await its completion later. gopCount lets
    /// CacheNextGop ask for two GOPs.
    /// </summary>
    private async Task<(AvFrameWrapper? AvFrameWrapperCurrentFrame, AvFrameWrapperCacheRequest? Request)> GetCurrentFrame(Frame currentFrame, CancellationToken token, int gopCount = 1) {
        if (_VideoFileInfo is not { } videoFileInfo) return default;

        var seekTarget = await GetSeekFrame(currentFrame, 0, token).ConfigureAwait(false);

        if (seekTarget is null) {
            return default;
        }

        var cacheRequest = new AvFrameWrapperCacheRequest(videoFileInfo, currentFrame, seekTarget) { GopCount = gopCount };

        _CacheRequests.Add(cacheRequest);

        var avFrameWrapperCurrentFrame = await cacheRequest.WaitForFrame(token).ConfigureAwait(false);

        return (avFrameWrapperCurrentFrame, cacheRequest);
    }

    private async Task CachePreviousGops(AvFrameWrapper? currentFrame, AvFrameWrapperCacheRequest? request, CancellationToken token) {
        // A prefetch that is already running makes this call return at once, so overlapping steps
        // don't queue duplicate walks.
        if (Interlocked.CompareExchange(ref _PrependRunning, 1, 0) != 0) {
            return;
        }

        try {
            if (request is not null) {
                // GetGopByKeyPosition below reads the current GOP from the cache, so its decode
                // must be finished first.
                await request.WaitCompletion(token).ConfigureAwait(false);
            }

            var firstKeyFrame = _GopCache.GetGopByKeyPosition(currentFrame!.KeyFrameBytePosition).GetFirstKeyFrame();
            var previousKeyFrame = await CachePreviousGopFromKeyFrame(firstKeyFrame, token).ConfigureAwait(false);
            // Each pass steps one GOP further back from the key frame the last pass returned. The
            // walk stops early on null, which happens at the start of the video or when that GOP
            // is already cached.
            for (var i = 1; i < GopsBefore; i++) {
                if (previousKeyFrame is null) {
                    break;
                }

                previousKeyFrame = await CachePreviousGopFromKeyFrame(previousKeyFrame, token).ConfigureAwait(false);
            }
        }
        finally {
            Interlocked.Exchange(ref _PrependRunning, 0);
        }
    }

    /// <summary>
    /// Caches the GOP before the one that starts at firstKeyFrame and returns that earlier GOP's
    /// key frame wrapper for the next step. It returns null when nothing is found or the GOP is
    /// already cached.
    /// </summary>
    private async Task<AvFrameWrapper?> CachePreviousGopFromKeyFrame(AvFrameWrapper? firstKeyFrame, CancellationToken token) {
        if (firstKeyFrame is null || _VideoFileInfo?.Index is not { } index) return null;

        var firstKeyFrameFrame = firstKeyFrame.GetFrame();
        // The index's own entry for the frame is preferred for the seek lookup; the wrapper's
        // frame is used only when the index has none.
        var nearestFrame = index.GetNearestFrame(firstKeyFrameFrame);
        if (nearestFrame is not null) {
            firstKeyFrameFrame = nearestFrame;
        }

        var frameBefore = await GetSeekFrame(firstKeyFrameFrame, -1, token).ConfigureAwait(false);
        if (frameBefore is null) {
            return null;
        }

        AvFrameWrapperCacheRequest? cacheRequest = null;
        AvFrameWrapper? previousKeyFrameWrapper = null;
        // A GOP that is already cached is not queued again, and the null wrapper returned then
        // ends the caller's walk.
        if (frameBefore is not null && _GopCache.HasGopStartingWithKeyFrame(frameBefore) is false) {
            (previousKeyFrameWrapper, cacheRequest) = await GetCurrentFrame(frameBefore, token).ConfigureAwait(false);
        }

        if (cacheRequest is not null) {
            // Waiting for the full decode makes the prefetch run one GOP at a time and lets the
            // next pass see this GOP in the cache.
            await cacheRequest.WaitCompletion(token).ConfigureAwait(false);
        }

        return previousKeyFrameWrapper;
    }

    /// <summary>
    /// Like GetCurrentFrame, except the seek offset depends on the frame: from a key frame the
    /// previous frame lies in the previous GOP, so -1 is used; otherwise 0 selects the frame's own
    /// GOP.
    /// </summary>
    private async Task<(AvFrameWrapper? AvFrameWrapperApplicationFrame, AvFrameWrapperCacheRequest? Request)> GetPreviousFrame(
        Frame applicationFrame, CancellationToken token) {
        if (_VideoFileInfo is null) return default;

        var seekTarget = await GetSeekFrame(applicationFrame, applicationFrame.IsKeyFrame ? -1 : 0, token)
            .ConfigureAwait(false);

        if (seekTarget is null) {
            return default;
        }

        var newCacheRequest = new AvFrameWrapperCacheRequest(_VideoFileInfo, applicationFrame, seekTarget);

        _CacheRequests.Add(newCacheRequest);

        var avFrameWrapperCurrentFrame = await newCacheRequest.WaitForFrame(token).ConfigureAwait(false);

        return (avFrameWrapperCurrentFrame, newCacheRequest);
    }

    /// <summary>
    /// Waits for a decode of the same GOP so a backward step reads the finished GOP instead of
    /// queuing the decode again. It checks the queued requests first and then the request being
    /// decoded.
    /// </summary>
    private async Task WaitForPendingCacheRequest(Frame iFrameForCurrentFrame, CancellationToken token) {
        ArgumentNullException.ThrowIfNull(iFrameForCurrentFrame);

        var pending = _CacheRequests.FirstOrDefault(x => x.SeekTarget.BytePosition == iFrameForCurrentFrame.BytePosition);

        if (pending is not null) {
            await pending.WaitCompletion(token).ConfigureAwait(false);
        }
        else {
            // Requests the consumer has taken are no longer in the queue, so the one in progress
            // is checked separately.
            if (_CurrentCacheRequest is { } current && current.SeekTarget.BytePosition == iFrameForCurrentFrame.BytePosition) {
                await current.WaitCompletion(token).ConfigureAwait(false);
            }
        }
    }

    public async Task<AvFrameWrapper?> StepAsync(Frame applicationFrame, FrameStep frameStepDirection, CancellationToken token) {
        if (!_Initialized || _VideoFileInfo is null) {
            throw new InvalidOperationException("Initialize must be called prior to frame stepping");
        }

        Frame? iFrameForCurrentFrame = null;

        if (frameStepDirection == FrameStep.Backward) {
            // Stepping back from a key frame needs the preceding GOP, hence -1 in that case.
            iFrameForCurrentFrame = await GetSeekFrame(applicationFrame, applicationFrame.IsKeyFrame ? -1 : 0, token)
                .ConfigureAwait(false);

            if (iFrameForCurrentFrame is null) {
                return null;
            }

            // Without this wait a GOP still being decoded could miss the previous frame and start
            // a second decode.
            if (!_GopCache.HasCompletedGopWithKeyPosition(iFrameForCurrentFrame.BytePosition)) {
                await WaitForPendingCacheRequest(iFrameForCurrentFrame, token).ConfigureAwait(false);
            }
        }

        // The direction is passed to GetFrameWrapper as an int; other callers pass 0 to get the
        // target frame itself.
        var frameWrapper = _GopCache.GetFrameWrapper(applicationFrame, (int)frameStepDirection, _VideoFileInfo.Metadata.SeekMode);
        AvFrameWrapperCacheRequest? request = null;

        if (frameWrapper is null) {
            AvFrameWrapper? currentFrameWrapper = null;
            switch (frameStepDirection) {
                case FrameStep.Backward:
                    (currentFrameWrapper, request) = await GetPreviousFrame(applicationFrame, token).ConfigureAwait(false);
                    break;
                case FrameStep.Forward: {
                        iFrameForCurrentFrame = await GetSeekFrame(applicationFrame, 0, token).ConfigureAwait(false);
                        (currentFrameWrapper, request) = await GetCurrentFrame(applicationFrame, token).ConfigureAwait(false);
                        break;
                    }
            }

            var steppedToNextKeyFrame = false;
            // Fallback when no decode result came back: walk forward through the index until a key
            // frame and decode from there. For example, a non-key frame whose seek lookup fails
            // advances frame by frame until IsKeyFrame, and that key frame is returned as the step
            // result.
            if (currentFrameWrapper is null) {
                Frame? currentFrame = applicationFrame;
                while (currentFrame is not null && currentFrame.IsKeyFrame is false) {
                    if (_VideoFileInfo.Index is not { } searchIndex) break;

                    currentFrame = await searchIndex.GetNextFrame(currentFrame, _VideoFileInfo.Metadata.SeekMode, token)
                        .ConfigureAwait(false);
                    // Checked on every pass so a long scan stops when cancelled.
                    token.ThrowIfCancellationRequested();
                }

                if (currentFrame is not null) {
                    steppedToNextKeyFrame = true;
                    (currentFrameWrapper, request) = await GetCurrentFrame(currentFrame, token).ConfigureAwait(false);
                }
            }

            // When the application frame's own GOP was decoded, the wrapper is that frame, so the
            // neighbour in the step direction is looked up in the cache. A key frame reached by
            // the fallback walk is itself the result.
            if (currentFrameWrapper is not null && request is not null && steppedToNextKeyFrame is false) {
                await request.WaitForFrame(token).ConfigureAwait(false);
                frameWrapper = _GopCache.GetFrameWrapper(currentFrameWrapper.GetFrame(), (int)frameStepDirection,
                    _VideoFileInfo.Metadata.SeekMode);
            }
            else {
                frameWrapper = currentFrameWrapper;
            }
        }

        if (frameWrapper is null) {
            Log.InfoCouldNotFindFrame(_Logger, frameStepDirection, applicationFrame);
            return null;
        }

        // Prefetch starts only after a decode was queued; a pure cache hit does not prefetch. The
        // task is not awaited, so the step returns without waiting for it.
        if (request != null) {
            var frameWrapperCopy = frameWrapper;
            _ = Task.Run(async () => {
                var t = frameStepDirection switch {
                    FrameStep.Backward => CachePreviousGops(frameWrapperCopy, request, token),
                    FrameStep.Forward => CacheNextGop(frameWrapperCopy, request, token),
                    _ => Task.CompletedTask
                };
                await t.ConfigureAwait(false);
            }, token);
        }

        return frameWrapper;
    }

    private int _AppendRunning;

    /// <summary>
    /// After the current GOP is decoded, it queues a decode of two GOPs starting at that GOP's last
    /// key frame, unless the cache already has a GOP starting there. _AppendRunning keeps forward
    /// prefetches from overlapping.
    /// </summary>
    private async Task CacheNextGop(AvFrameWrapper currentFrame, AvFrameWrapperCacheRequest request, CancellationToken token) {
        if (Interlocked.CompareExchange(ref _AppendRunning, 1, 0) != 0) {
            return;
        }

        try {
            await request.WaitCompletion(token).ConfigureAwait(false);

            var lastKeyFrame = _GopCache.GetGopByKeyPosition(currentFrame.KeyFrameBytePosition).GetLastKeyFrame();
            // Builds a key-frame descriptor from the last key frame's byte position and PTS, so
            // both the cache check and the seek lookup can use it.
            var searchFrame = new Frame(0, lastKeyFrame.BytePosition, lastKeyFrame.BytePosition, null, lastKeyFrame.Pts, "I", request.StreamIndex);
            AvFrameWrapperCacheRequest? appendRequest = null;
            if (!_GopCache.HasGopStartingWithKeyFrame(searchFrame)) {
                (_, appendRequest) = await GetCurrentFrame(searchFrame, token, 2).ConfigureAwait(false);
            }

            if (appendRequest is not null) {
                await appendRequest.WaitCompletion(token).ConfigureAwait(false);
            }
        }
        finally {
            Interlocked.Exchange(ref _AppendRunning, 0);
        }
    }

    /// <summary>
    /// Every queued request gets a null frame and a completion so no waiter blocks, then the
    /// running decode is cancelled and the cache is cleared.
    /// </summary>
    public void Reset() {
        while (_CacheRequests.TryTake(out var discarded)) {
            discarded.TrySetResult(null);
            discarded.SetCompletionResult();
        }

        _GetFramesCancellationManager.Cancel();
        _GopCache.Reset();
    }

    /// <summary>
    /// Frames are added to the cache as they are decoded. The target frame's result is set the
    /// moment it appears, so the waiter resumes while decoding goes on. The later
    /// TrySetResult(null) matters only when the target never appeared.
    /// </summary>
    private void CacheCurrentRequest(AvFrameWrapperCacheRequest request, CancellationToken token) {
        Gop? gop = null;
        Log.DebugCachingKeyFrame(_Logger, request.TargetFrame, request.SeekTarget.BytePosition);
        var count = 0;
        _FrameProvider.GetFramesForStepping(request, token).ForEach(wrapper => {
            count++;
            gop = _GopCache.AddFrame(wrapper);
            if (request.IsTargetFrame(wrapper)) {
                request.TrySetResult(wrapper);
            }
        });
        Log.DebugFoundFrames(_Logger, count);
        Log.DebugFinishedCachingKeyFrame(_Logger, request.TargetFrame, request.SeekTarget.BytePosition);
        request.TrySetResult(null);
        request.SetCompletionResult();
        // Only the GOP returned for the last decoded frame is marked complete here.
        if (gop is not null) {
            gop.IsComplete = true;
        }
    }

    /// <summary>
    /// The request the consumer is decoding, or null between requests; WaitForPendingCacheRequest
    /// reads it.
    /// </summary>
    private AvFrameWrapperCacheRequest? _CurrentCacheRequest;

    /// <summary>
    /// Each path sets both results on the request, because callers block on WaitForFrame and
    /// WaitCompletion.
    /// </summary>
    private async Task EnsureCached() {
        await foreach (var request in _CacheRequests.GetConsumingEnumerable().ToAsyncEnumerable().ConfigureAwait(false)) {
            Interlocked.Exchange(ref _CurrentCacheRequest, request);
            try {
                // An already complete GOP needs no decode. Both results are still set so waiters
                // return, the frame one with the target frame the cache already holds.
                if (_GopCache.HasCompletedGopWithKeyPosition(request.SeekTarget.BytePosition)) {
                    request.SetCompletionResult();
                    request.TrySetResult(_GopCache.GetFrameWrapper(request.TargetFrame, 0, request.VideoFile.Metadata.SeekMode));
                    continue;
                }

                var token = _GetFramesCancellationManager.GetNextToken();
                CacheCurrentRequest(request, token);
            }
            catch (AccessViolationException) {
                request.TrySetResult(null);
                request.SetCompletionResult();
            }
            catch (ObjectDisposedException) {
                request.TrySetResult(null);
                request.SetCompletionResult();
            }
            catch (OperationCanceledException) {
                request.TrySetResult(null);
                request.SetCompletionResult();
            }
            catch (Exception e) {
                Log.Error(_Logger, e);
                request.TrySetResult(null);
                request.SetCompletionResult();
            }
            finally {
                // Cleared after each request so WaitForPendingCacheRequest never matches a
                // finished one.
                Interlocked.Exchange(ref _CurrentCacheRequest, null);
            }

        }
    }

    /// <summary>
    /// The first call initializes with the given file. Later calls still use its SeekMode for the
    /// cache lookup. On a miss the frame's GOP is decoded, and the call returns once the target
    /// frame is ready.
    /// </summary>
    public async Task<AvFrameWrapper?> GetFrame(VideoFileInfo videoFileInfo, Frame frame, CancellationToken cancellationToken) {
        if (!_Initialized) {
            Initialize(videoFileInfo);
        }

        var avFrameWrapper = _GopCache.GetFrameWrapper(frame, 0, videoFileInfo.Metadata.SeekMode);
        if (avFrameWrapper is null) {
            (avFrameWrapper, _) = await GetCurrentFrame(frame, cancellationToken).ConfigureAwait(false);
        }
        return avFrameWrapper;
    }
}
