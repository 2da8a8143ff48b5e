using System.Threading.Channels;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Messages;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.NodeData;
using INPUT.Lib.Utilities;
using Microsoft.Extensions.Logging;
namespace INPUT.Lib.Indexing;

public sealed class RemoteIndex
	: Disposable, IIndex
{
	/// <summary>
	/// Values used by GetDistance, and the window LoadFramesAsync fetches when no range is given.
	/// </summary>
	const int FramesBefore = 30;  // default behavior if not specified
	const int FramesAfter = 30;
	const int KeyframesBefore = 1;	 // default behavior if not specified

	readonly IMessenger _Messenger;
	/// <summary>
	/// Every lookup uses this mode, and the SeekMode arguments named "a" are ignored. It also
	/// decides whether remote requests seek by time or by byte position.
	/// </summary>
	SeekMode seekMode;  // default GetFrame SeekMode if not specified

	#region Constructors
	public RemoteIndex(FileInputNodeData nodeData,
		ITransientFrameSource indexFrameSource, SeekMode seekMode,
		IMessenger messenger,
		ILogger<RemoteIndex> logger, Func<IIndexFrameSource, Index> indexFactory)
	{
		this.seekMode = seekMode;

		this._Messenger = messenger
			?? throw new ArgumentNullException(nameof(messenger));
		this.Logger = logger
			?? throw new ArgumentNullException(nameof(logger));
		// The factory is called before the null checks below, so it may receive a null frame
		// source.
		this.InternalIndex = indexFactory(indexFrameSource);
		this.FrameSource = indexFrameSource
			?? throw new ArgumentNullException(nameof(indexFrameSource));
		this.NodeData = nodeData
			?? throw new ArgumentNullException(nameof(nodeData));
	}

	/// <summary>
	/// One unbounded channel and one reader loop are shared by every RemoteIndex, so all background
	/// prefetches run one at a time in write order, and TryWrite never fails or waits.
	/// </summary>
	static Channel<TransientRequest> FrameRequests { get; }
		= RequestsChannel();

	static Channel<TransientRequest> RequestsChannel()
	{
		var channel = Channel.CreateUnbounded<TransientRequest>();

		// The loop is started once, when the static property is first touched, and is never
		// awaited; the task is discarded, so nothing observes it finishing.
		_ = Task.Run(() => FrameRequestLoop(channel.Reader));
		return channel;
	}

	static async Task FrameRequestLoop(ChannelReader<TransientRequest> channel)
	{
		try
		{
			await channel.ReadAllAsync()
				.ForEachAwaitAsync(async item =>
				{
					var (weak, data) = item;
					// A request whose index has been collected is skipped, and the shared loop
					// goes on to serve later requests.
					if (!weak.TryGetTarget(out var index))
						return;

					// Frames already indexed are skipped, so asking again for a loaded frame costs
					// no remote fetch.
					if (index.InternalIndex.Contains(data))
						return;

					var temp = new TempFrame(data);
					// A missing Pts is sent as -1 here, while the Frame overload sends 0, so the
					// two paths do not ask for the same position when Pts is null.
					await index.LoadFramesAsync(
							temp.BytePosition, temp.Pts ?? -1, temp.StreamIndex)
						.ConfigureAwait(false);
				})
				.ConfigureAwait(false);
		}
		catch (OperationCanceledException)
		{
		}
		catch (ObjectDisposedException)
		{
		}
	}
	#endregion
	#region Contracted properties

	ILogger Logger { get; }

	bool IsDisposed { get; set; } = false;

	public bool IsLoaded => InternalIndex.IsLoaded;
	#endregion
	#region InternalIndex provided and assumed, plus disposition forwarding

	Index InternalIndex { get; }

	ITransientFrameSource FrameSource { get; }

	FileInputNodeData NodeData { get; }

	IIndexFrameSource IIndex.FrameSource => FrameSource;

	/// <summary>
	/// Matches the key case-sensitively and takes the first match; a missing key gives an empty
	/// string, never null.
	/// </summary>
	public string GetMetadataValue(string key)
		=> GetMetadata().FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.Ordinal))?.Value
		?? string.Empty;

	/// <summary>
	/// A second call does nothing. The shared prefetch loop is not told, so queued requests may
	/// still reach this index after Dispose.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (IsDisposed)
			return;

		if (disposing)
		{
			InternalIndex.Dispose();
		}

		IsDisposed = true;
		return;
	}
	#endregion
	#region Getters

	/// <summary>
	/// Returns a <see cref="Frame"/> at the specified
	/// <paramref name="indexOffset"/> from
	/// <paramref name="startingFrame"/>
	/// </summary>
	/// <param name="startingFrame"></param>
	/// <param name="indexOffset"></param>
	/// <param name="a">ignored parameter</param>
	/// <param name="token"></param>
	public async ValueTask<Frame?> GetFrame(
		Frame startingFrame,
		int indexOffset,
		SeekMode a,
		CancellationToken token = default)
	{
		var requested = await InternalIndex.GetFrame(
				startingFrame, indexOffset, this.seekMode, token)
			.ConfigureAwait(false);
		if (requested is not null)
		{
			return requested;
		}

		// Only the side the offset points to is fetched. For example, an offset of -5 asks for 5
		// frames before and none after, and an offset of 0 asks for neither side.
		await LoadFramesAsync(
			startingFrame,
			new FrameRange
			{
				FramesBefore = indexOffset < 0
					? -indexOffset
					: 0,   // none, indexing to be sparse
				FramesAfter = indexOffset > 0
					? indexOffset
					: 0
			},
			token)
			.ConfigureAwait(false);

		// This can still return null if the remote source did not supply the frame.
		return await InternalIndex.GetFrame(startingFrame, indexOffset,
				this.seekMode, token)
			.ConfigureAwait(false);
	}

	public int GetFrameCount(int streamIndex)
		=> InternalIndex.GetFrameCount(streamIndex);

	public int Count => InternalIndex.Count;

	/// <summary>
	/// Returns the closest previous frame that is a keyframe relative to
	/// <paramref name="streamIndex"/> and <paramref name="position"/>.
	/// </summary>
	/// <param name="streamIndex"></param>
	/// <param name="position"></param>
	public ValueTask<Frame?> GetPreviousKeyFrameByBytePosition(
		int streamIndex, long position)
		=> InternalIndex.GetPreviousKeyFrameByBytePosition(streamIndex, position);

	public IEnumerable<IndexMetadata> GetMetadata()
		=> InternalIndex.GetMetadata();
	#endregion
	#region Navigation

	/// <summary>
	/// Synchronously loads last tracked path after failing to locate
	/// next <paramref name="frame"/>.
	/// </summary>
	public async ValueTask<Frame?> GetNextFrame(
		Frame frame, SeekMode a, CancellationToken token = default)
	{
		ArgumentNullException.ThrowIfNull(frame);

		var future = await InternalIndex
			.GetNextFrame(frame, this.seekMode, token)
			.ConfigureAwait(false);

		if (future is not null)
		{
			return future;
		}

		// Quick attempt to get frames for blocking underlying stream, and
		// hope we are near the desired frame.
		// If not even one frame fits this requirement... just simply re-iterate
		// loading frames again... we have the time if we are getting here!
		await LoadFramesAsync(frame, null, token)
			.ConfigureAwait(false);

		var requested = await InternalIndex
			.GetNextFrame(frame, this.seekMode, token)
			.ConfigureAwait(false);

		// When even the fetched window holds no next frame, the nearest indexed frame is returned,
		// so callers may get a frame that is not after the one they passed.
		return requested
			?? InternalIndex.GetNearestFrame(frame);
	}

	/// <summary>
	/// Synchronously loads last tracked path after failing to locate
	/// previous <paramref name="frame"/>.
	/// </summary>
	public async ValueTask<Frame?> GetPreviousFrame(
		Frame frame, SeekMode a, CancellationToken token)
	{
		ArgumentNullException.ThrowIfNull(frame);

		var past = await InternalIndex
			.GetPreviousFrame(frame, this.seekMode, token)
			.ConfigureAwait(false);

		if (past is not null)
		{
			return past;
		}

		await LoadFramesAsync(frame, null, token)
			.ConfigureAwait(false);

		var requested = await InternalIndex
			.GetPreviousFrame(frame, this.seekMode, token)
			.ConfigureAwait(false);

		// Same fallback as GetNextFrame: this may return a frame that is not before the one
		// passed.
		return requested
			?? InternalIndex.GetNearestFrame(frame);
	}

	/// <summary>
	/// Synchronously attempts to serve past GOP, or loads the previous
	/// GOP when it is missing.
	/// </summary>
	public async ValueTask<Frame?> GetPreviousKeyFrame(
		Frame frame, CancellationToken token)
	{
		ArgumentNullException.ThrowIfNull(frame);

		var past = await InternalIndex
			.GetPreviousKeyFrame(frame, token)
			.ConfigureAwait(false);

		if (past is not null)
		{
			return past;
		}

		// Either we are at the end of the stream, no GOP is returned,
		// or the frame reference has not yet been loaded, and we
		// assume that we need to load it... they are not blank.
		await LoadFramesAsync(frame, null, token)
			.ConfigureAwait(false);

		// LoadFramesAsync swallows cancellation, so it is checked again here before the second
		// lookup.
		token.ThrowIfCancellationRequested();

		return await InternalIndex
			.GetPreviousKeyFrame(frame, token)
			.ConfigureAwait(false);
	}
	#endregion
	#region Loading

	/// <summary>
	/// Synchronous path to load live remote index
	/// into memory via internal Index construct.
	/// </summary>
	public async Task LoadFramesAsync(CancellationToken token)
	{
		// Quick attempt to get frames for blocking underlying stream, and
		// create a memory of our current location if nothing else.
		// If the underlying storage provides access to other index
		// locations, we can either ignore, or drop current
		// frames from the underlying stream.
		await InternalIndex.LoadFramesAsync(token)
			.ConfigureAwait(false);

		// The message is not sent if the load was cancelled.
		token.ThrowIfCancellationRequested();

		var loaded = new UpdateWithLoadedFramesMessage(this, NodeData.OriginalFilePath);
		_Messenger.Send(loaded);

		// NOTE: Issue raised during viewing nodes having multiple files loaded.
		//  One idea is to adjust index property and signal a node index change
		//  this way... but the point is... we needed to ensure the disposition
		//  of the index is ours exclusively...
		//  Or... there was no signal on change of index regarding
		//  subscribers and other index signals...
		await loaded.WaitAsync(token: token)
			.ConfigureAwait(false);
	}

	async Task LoadFramesAsync(
		Frame frame,
		FrameRange? range = null,
		CancellationToken token = default)
		=> await LoadFramesAsync(frame.BytePosition,
				frame.Pts ?? 0, frame.StreamIndex, range, token)
			.ConfigureAwait(false);

	async Task LoadFramesAsync(
		long bytePosition, long pts, int streamIndex,
		FrameRange? range = null,
		CancellationToken token = default)
	{
		// When no range is given the window is 1 keyframe before, plus 30 frames before and 30
		// after.
		var request = new FrameRangeRequest
		{
			FilePath = NodeData.FilePath,
			CodecName = NodeData.ForceInputCodec.GetValue(),
			StreamIndex = streamIndex,
			Pts = pts,
			BytePosition = bytePosition,
			SeekInTime = seekMode == SeekMode.Time,
			Range = range ?? new FrameRange
			{
				FramesBefore = FramesBefore,
				KeyFramesBefore = KeyframesBefore,
				FramesAfter = FramesAfter
			}
		};

		try
		{
			// The whole response is buffered before any frame is added, so a failure partway
			// through adds nothing.
			var requested = await FrameSource.GetFrames(request, token)
				.ToListAsync(token)
				.ConfigureAwait(false);
			await InternalIndex.AddTransientFrames(requested,
				request.StreamIndex,
				request.SeekInTime ? SeekMode.Time : SeekMode.Bytes)
				.ConfigureAwait(false);
		}
		catch (ObjectDisposedException)
		{
			// Ignore: this is our secondary no-wait cache request,
			// and we disposed of the ffmpeg instance if a second request
			// came in to get a different frame range....
		}
		catch (OperationCanceledException)
		{
			// Ignore: similar to above, this is our secondary no-wait, and
			// our norderio memory token has been invalidated.
			// We no longer recognize valid memory ranges...
			// and require a new read of the underlying stream
		}
		catch (Exception ex)
		{
			// Every failure is logged and swallowed, so callers find out only from a lookup that
			// still returns null after the load.
			Logger.LogError(ex, "Error getting frames");
		}
	}

	/// <summary>
	/// Unloads the frames held by the internal index.
	/// </summary>
	public async Task UnloadFramesAsync(CancellationToken cancellationToken)
	{
		await InternalIndex.UnloadFramesAsync(cancellationToken)
			.ConfigureAwait(false);
	}
	#endregion
	#region Proxy

	public async ValueTask<Frame?> GetFrame(IFrameData frameData)
	{
		if (IsDisposed)
			return null;

		// Queues a prefetch and returns straight away without waiting for it. Only frames already
		// indexed can be returned now, so the first request for a missing frame gets null.
		FrameRequests.Writer.TryWrite(new TransientRequest(this, frameData));
		return await InternalIndex.GetFrame(frameData)
			.ConfigureAwait(false);
	}

	public Frame? GetNearestFrame(Frame frameData)
	{
		return InternalIndex.GetNearestFrame(frameData);
	}
	public async ValueTask<Frame?> GetNearestFrameByPts(Frame frameData)
		=> await InternalIndex.GetNearestFrameByPts(frameData)
			.ConfigureAwait(false);

	public IEnumerable<Frame> GetAllStreamFrames(int index)
		=> InternalIndex.GetAllStreamFrames(index);

	public async ValueTask<Frame?> FindFrameByOriginalBytePosition(Frame originalFrame)
		=> await InternalIndex.FindFrameByOriginalBytePosition(originalFrame)
			.ConfigureAwait(false);

	public Frame? GetNearestFrameByOriginalBytePosition(Frame originalFrame)
		=> InternalIndex.GetNearestFrameByOriginalBytePosition(originalFrame);

	public async ValueTask<Frame?> GetKeyFrame(Frame currentFrame,
		int frameIndex,
		SeekMode mode,
		CancellationToken token)
		=> await InternalIndex.GetKeyFrame(currentFrame, frameIndex, mode, token)
			.ConfigureAwait(false);
	#endregion

	/// <summary>
	/// Fetch remote frame distance and loads remote frames if necessary
	/// </summary>
	public async ValueTask<int> GetDistance(
		Frame keyFrame, Frame targetFrame)
	{
		var distance = await InternalIndex.GetDistance(keyFrame, targetFrame)
			.ConfigureAwait(false);

		// A negative distance is taken as "not yet indexed": one window is fetched around the
		// target and the distance is computed again. The result may still be negative.
		if (distance < 0)
		{
			await LoadFramesAsync(targetFrame, new FrameRange
			{
				KeyFramesBefore = KeyframesBefore,
				FramesBefore = FramesBefore,
				FramesAfter = FramesAfter,
			}).ConfigureAwait(false);
			distance = await InternalIndex.GetDistance(keyFrame, targetFrame)
				.ConfigureAwait(false);
		}
		return distance;
	}

	public ValueTask<Frame?> GetFirstFrame(int streamIndex = 0)
		=> InternalIndex.GetFirstFrame(streamIndex);

	public ValueTask<Frame?> GetLastFrame(int streamIndex = 0)
		=> InternalIndex.GetLastFrame(streamIndex);

	/// <summary>
	/// The index is held weakly so a queued request does not keep a dropped index alive.
	/// </summary>
	record struct TransientRequest(
		WeakReference<RemoteIndex> Index, IFrameData Data)
	{
		public TransientRequest(
			RemoteIndex Index, IFrameData Data)
			: this(new WeakReference<RemoteIndex>(Index), Data)
		{ }

		public static implicit operator RemoteIndex?(TransientRequest request)
			=> request.Index.TryGetTarget(out var target)
				? target
				: null;
	}
}
