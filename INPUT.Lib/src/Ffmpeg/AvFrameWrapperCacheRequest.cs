/*
 * Describes one request for a decoded frame. It holds the video file, the wanted frame and the
 * frame to seek to, and offers two one-shot signals: the frame result and a separate completion
 * signal. Whoever decodes calls GetSeekOperation, checks decoded frames with IsTargetFrame and
 * hands a match to TrySetResult, while waiters block in WaitForFrame or WaitCompletion. Both
 * sources run continuations asynchronously, so a waiter's code does not run inline on the thread
 * that sets the result.
 */
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace INPUT.Lib.Ffmpeg
{
	public class AvFrameWrapperCacheRequest
	{
		private const int DefaultMinimumFrames = 20;
		public const int MaxFrameDelta = 20;
		private readonly TaskCompletionSource<AvFrameWrapper> _FrameResult = new TaskCompletionSource<AvFrameWrapper>(TaskCreationOptions.RunContinuationsAsynchronously);
		private readonly TaskCompletionSource<object> _CompletionSource = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

		public int GopCount { get; init; } = 1;

		public int MinimumFrames { get; init; } = DefaultMinimumFrames;

		public AvFrameWrapperCacheRequest(
			VideoFileInfo videoFile,
			Frame targetFrame,
			Frame seekTarget)
		{
			VideoFile = videoFile ?? throw new ArgumentNullException(nameof(videoFile));
			TargetFrame = targetFrame ?? throw new ArgumentNullException(nameof(targetFrame));
			StreamIndex = targetFrame.StreamIndex;
			// With no seek target given, a placeholder frame of type "U" on the target's stream is
			// used.
			SeekTarget = seekTarget ?? new Frame { FrameType = "U", StreamIndex = StreamIndex };
		}

		public int StreamIndex { get; }

		public VideoFileInfo VideoFile { get; }
		public Frame SeekTarget { get; }
		public Frame TargetFrame { get; }

		public Norderio.Ffmpeg.Format.SeekOperation GetSeekOperation(Norderio.Ffmpeg.Util.Rational streamTimeBase)
		{
			var seekTarget = new Frame(
				0,
				SeekTarget.BytePosition,
				SeekTarget.BytePosition,
				SeekTarget.AdjustedTimePosition,
				SeekTarget.Pts,
				SeekTarget.FrameType,
				SeekTarget.StreamIndex);
			return VideoFile.SeekFrame(seekTarget, streamTimeBase);
		}

		public async Task<AvFrameWrapper> WaitForFrame(CancellationToken token)
		{
			// Task.Delay(-1, token) ends only on cancellation, so this wait returns when the frame
			// arrives or the token is cancelled.
			await Task
				.WhenAny(_FrameResult.Task, Task.Delay(-1, token))
				.ConfigureAwait(false);
			// Cancellation wins even if a frame was also set.
			token.ThrowIfCancellationRequested();
			// Reached only once the frame task has completed, so Result does not block.
			return _FrameResult.Task.Result;
		}

		public void TrySetResult(AvFrameWrapper frameWrapper)
		{
			// Only the first call takes effect; later ones are ignored.
			_FrameResult.TrySetResult(frameWrapper);
		}

		internal bool IsTargetFrame(AvFrameWrapper avFrameWrapper)
		{
			// Matches by byte distance strictly under MaxFrameDelta: for target 1000, position
			// 1019 matches but 1020 does not.
			return Math.Abs(TargetFrame.BytePosition - avFrameWrapper.BytePosition) < MaxFrameDelta;
		}

		public void SetCompletionResult()
		{
			_CompletionSource.TrySetResult(null);
		}

		public async Task WaitCompletion(CancellationToken token)
		{
			await Task
				.WhenAny(_CompletionSource.Task, Task.Delay(-1, token))
				.ConfigureAwait(false);
			token.ThrowIfCancellationRequested();
		}
	}
}
