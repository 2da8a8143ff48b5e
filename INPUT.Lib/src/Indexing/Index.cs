/*
 * Owns the per-stream frame tables and moves them between memory and a saved index file, serving
 * frame lookups by index, position or time. LoadFramesAsync and UnloadFramesImpl run one at a time
 * under the _WriteLock semaphore, while changes to the stream dictionary and its tables, and most
 * lookups, take _ReadLock. Lookups that may run before loading create an empty stream entry on
 * demand, so transient frames can collect there. The HasTimecode metadata entry is added after a
 * load and removed on unload, so each load computes it afresh.
 */
using INPUT.Lib.FileList;
using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing;

public partial class Index : Disposable, IIndex
{
	/// <summary>
	/// Awaitable, so load and unload can hold it across their asynchronous steps; it serialises
	/// changes to IsLoaded.
	/// </summary>
	private readonly SemaphoreSlim _WriteLock = new(1, 1);

	/// <summary>
	/// Held only for synchronous sections around dictionary and table access.
	/// </summary>
	private readonly Lock _ReadLock = new();

	private ILogger Logger { get; }

	private readonly Dictionary<int, StreamFrames> _FramesByStream = new();

	/// <summary>
	/// Copied from the frame source so that HasTimecode can be added and removed here.
	/// </summary>
	private readonly List<IndexMetadata> _Metadata;

	public IIndexFrameSource FrameSource { get; }

	private readonly FileIndexLoader _FileLoader;

	public Index(IIndexFrameSource frameSource, ITempFileManager tempFileManager, ILogger<Index> logger)
	{
		Logger = logger;
		_Metadata = frameSource.Metadata.ToList();
		FrameSource = frameSource;
		_FileLoader = new FileIndexLoader(frameSource.Metadata, tempFileManager, logger);
	}

	public bool IsLoaded { get; private set; }

	public async Task UnloadFramesAsync(CancellationToken token)
	{
		// IsLoaded is checked before queueing, again inside the task, and once more under the
		// semaphore, so overlapping unloads save only once.
		if (!IsLoaded)
			return;
		await Task.Run(async () =>
		{
			if (!IsLoaded)
				return;
			await UnloadFramesImpl(token).ConfigureAwait(false);
		}, token).ConfigureAwait(false);
	}

	private async Task UnloadFramesImpl(CancellationToken token)
	{
		await _WriteLock.WaitAsync(token).ConfigureAwait(false);
		try
		{
			if (!IsLoaded)
				return;

			// Frames are saved before the tables are cleared; if the save throws, the index stays
			// loaded.
			var allFrames = _FramesByStream.Values.SelectMany(x => x.GetFrames()).ToArray();
			await _FileLoader.SaveFrames(allFrames, _Metadata, token).ConfigureAwait(false);

			lock (_ReadLock)
			{
				foreach (var stream in _FramesByStream.Values)
				{
					stream.ClearFrames();
				}
				// Dropping HasTimecode makes the next load recompute it.
				var hasTimecode = _Metadata.SingleOrDefault(x => string.Equals(x.Key, "HasTimecode", StringComparison.Ordinal));
				if (hasTimecode != null)
					_Metadata.Remove(hasTimecode);
			}

			IsLoaded = false;
		}
		finally
		{
			_WriteLock.Release();
		}
	}

	public async Task LoadFramesAsync(CancellationToken token)
	{
		if (IsLoaded)
			return;

		// Offload to background thread so we don't hold up the UI when loading from file
		await Task.Run(async () =>
		{
			await _WriteLock.WaitAsync(token).ConfigureAwait(false);
			try
			{
				if (IsLoaded)
					return;

				// Loaded tables are emptied before filling, while transient data is kept until the
				// load completes.
				lock (_ReadLock)
					foreach (var stream in _FramesByStream.Values)
					{
						stream.ClearFrames();
					}

				var frameSource = GetLoader();

				var frames = frameSource.LoadFrames(token);
				
				// Each streamed batch is added under its own short lock, so readers can run
				// between batches and see a partly loaded table.
				await foreach (var stream in frames.ConfigureAwait(false))
				{
					lock (_ReadLock)
						GetStreamFrames(stream.StreamIndex, true)?.AddFrames(stream.Frames);
				}

				// A cancelled load clears what was added and leaves IsLoaded false; the semaphore
				// is still released in finally.
				if (token.IsCancellationRequested)
				{
					lock (_ReadLock)
						foreach (var stream in _FramesByStream.Values)
						{
							stream.ClearFrames();
						}
				}
				else
				{
					IsLoaded = true;
					// HasTimecode is computed only when no entry exists yet, so a value carried in
					// the frame source's metadata is kept.
					if (!_Metadata.Any(x => string.Equals(x.Key, "HasTimecode", StringComparison.Ordinal)))
					{
						var hasTimecode = ParseTimestamps();
						_Metadata.Add(new IndexMetadata
						{
							Key = "HasTimecode",
							Value = hasTimecode ? bool.TrueString : bool.FalseString
						});
					}
					lock (_ReadLock)
						foreach (var stream in _FramesByStream.Values)
						{
							stream.DoneAddingFrames();
						}
				}
			}
			finally
			{
				_WriteLock.Release();
			}
		}, token).ConfigureAwait(false);
	}

	/// <summary>
	/// Failures during disposal are logged rather than thrown.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		try
		{
			_FileLoader.Dispose();
			lock (_WriteLock)
			{
				lock (_ReadLock)
				{
					_FramesByStream.Clear();
				}
			}
		}
		catch (Exception ex)
		{
			Logger.LogError(ex, "Error disposing index");
		}
	}

	/// <summary>
	/// Returns null when the stream has no table; otherwise returns one step forward, as
	/// StreamFrames.FromFrame resolves it.
	/// </summary>
	public ValueTask<Frame> GetNextFrame(Frame frame, SeekMode seekMode, CancellationToken _)
	{
		if (frame is null)
			throw new ArgumentNullException(nameof(frame));

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(frame.StreamIndex);

			return new ValueTask<Frame>(frames?.FromFrame(frame, 1, seekMode));
		}
	}

	public IEnumerable<IndexMetadata> GetMetadata()
	{
		lock (_ReadLock)
		{
			return _Metadata.AsReadOnly();
		}
	}

	/// <summary>
	/// Counts loaded frames only; transient frames are not included.
	/// </summary>
	public int Count
	{
		get
		{
			lock (_ReadLock)
			{
				return _FramesByStream.Values.Sum(sf => sf.Count);
			}
		}
	}

	public int GetFrameCount(int streamIndex)
	{
		lock (_ReadLock)
		{
			var frames = GetStreamFrames(streamIndex);
			return (frames is null) ? 0 : frames.Count;
		}
	}

	public ValueTask<Frame> GetPreviousFrame(Frame frame, SeekMode seekMode, CancellationToken _)
	{
		if (frame is null)
			throw new ArgumentNullException(nameof(frame));

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(frame.StreamIndex);

			return new ValueTask<Frame>(frames?.FromFrame(frame, -1, seekMode));
		}
	}

	public ValueTask<Frame> GetPreviousKeyFrame(Frame frame, CancellationToken token)
	{
		if (frame is null)
			throw new ArgumentNullException(nameof(frame));

		// A key frame is its own previous key frame, so no lookup is needed.
		if (frame.IsKeyFrame)
			return new ValueTask<Frame>(frame);

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(frame.StreamIndex);

			return new ValueTask<Frame>(frames?.GetPreviousKeyFrame(frame, token));
		}
	}

	public ValueTask<Frame> GetPreviousKeyFrameByBytePosition(int streamIndex, long position)
	{
		lock (_ReadLock)
		{
			var frames = GetStreamFrames(streamIndex);

			return new ValueTask<Frame>(frames?.GetPreviousKeyFrameByBytePosition(position));
		}
	}

	public ValueTask<Frame> GetFrame(Frame startingFrame, int indexOffset, SeekMode seekMode, CancellationToken token)
	{
		if (startingFrame is null)
			throw new ArgumentNullException(nameof(startingFrame));

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(startingFrame.StreamIndex);

			Frame foundFrame = frames?.FromFrame(startingFrame, indexOffset, seekMode);

			return new ValueTask<Frame>(foundFrame);
		}
	}

	public ValueTask<Frame> GetFirstFrame(int streamIndex = 0)
	{
		// A default ValueTask<Frame> completes with null.
		if (streamIndex < 0)
			return default;

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(streamIndex);

			return new ValueTask<Frame>(frames?.GetFrames().FirstOrDefault());
		}
	}

	public ValueTask<Frame> GetLastFrame(int streamIndex = 0)
	{
		if (streamIndex < 0)
			return default;

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(streamIndex);

			return new ValueTask<Frame>(frames?.GetFrames().LastOrDefault());
		}
	}

	public string GetMetadataValue(string key)
	{
		var metadata = GetMetadata();

		return metadata.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.Ordinal))?.Value;
	}

	public bool Contains(IFrameData frameRequest)
	{
		if (frameRequest is null)
			throw new ArgumentNullException(nameof(frameRequest));

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(frameRequest.StreamIndex);
			if (frames is null)
				return false;
			return frames.Contains(new TempFrame(frameRequest));
		}
	}

	/// <summary>
	/// These lookups do not record the data as transient. When nothing is found, a TempFrame built
	/// from the data is returned instead of null.
	/// </summary>
	public async ValueTask<Frame> GetFrame(IFrameData frameData)
	{
		var frame = frameData switch
		{
			VideoFrameData videoFrameData => GetNearestFrame(videoFrameData, false),
			AudioFrameData audioFrameData => GetNearestFrame(audioFrameData, false),
			_ => throw new InvalidOperationException("Unknown frame data type")
		};

		return await frame.ConfigureAwait(false) ?? new TempFrame(frameData);
	}

	/// <summary>
	/// Creates the stream entry if needed; before loading, only transient frames are searched
	/// beyond an exact match.
	/// </summary>
	public Frame GetNearestFrame(Frame frameData)
	{
		if (frameData is null)
			throw new ArgumentNullException(nameof(frameData));
		StreamFrames frames;
		lock (_ReadLock)
		{
			frames = GetStreamFrames(frameData.StreamIndex, true);

			// The search runs under the read lock, together with the dictionary lookup.
			return frames?.GetClosestFrame(frameData, IsLoaded);
		}
	}

	public Frame GetNearestFrameByOriginalBytePosition(Frame originalFrame)
	{
		if (originalFrame is null)
			throw new ArgumentNullException(nameof(originalFrame));
		// A frame without an original byte position has nothing to match, so null is returned
		// without locking.
		if (originalFrame.OriginalBytePosition == null)
			return null;

		StreamFrames frames;
		lock (_ReadLock)
		{
			frames = GetStreamFrames(originalFrame.StreamIndex, true);
			return frames?.GetClosestFrameByOriginalBytePosition(originalFrame);
		}
	}

	/// <summary>
	/// An unknown stream gives an empty sequence rather than null.
	/// </summary>
	public IEnumerable<Frame> GetAllStreamFrames(int index)
	{
		var streamFrames = GetStreamFrames(index);
		return streamFrames?.GetFrames() ?? Array.Empty<Frame>();
	}

	public ValueTask<Frame> GetNearestFrame(VideoFrameData frameData, bool addData)
	{
		if (frameData is null)
			throw new ArgumentNullException(nameof(frameData));

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(frameData.StreamIndex, true);
			return new ValueTask<Frame>(frames?.FromFrameData(frameData, IsLoaded, addData));
		}
	}

	public ValueTask<Frame> GetNearestFrame(AudioFrameData frameData)
	{
		// Unlike GetFrame(IFrameData), this overload records the audio data as transient.
		return GetNearestFrame(frameData, true);
	}

	public ValueTask<Frame> GetNearestFrame(AudioFrameData frameData, bool addData)
	{
		if (frameData is null)
			throw new ArgumentNullException(nameof(frameData));

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(frameData.StreamIndex, true);
			return new ValueTask<Frame>(frames?.FromFrameData(frameData, IsLoaded, addData));
		}
	}

	public ValueTask<int> GetDistance(Frame keyFrame, Frame targetFrame)
	{
		if (targetFrame is null)
			throw new ArgumentNullException(nameof(targetFrame));

		if (keyFrame is null)
			throw new ArgumentNullException(nameof(keyFrame));

		if (targetFrame.StreamIndex != keyFrame.StreamIndex)
			throw new ArgumentException("Both frames must come from the same stream");

		// Indexed frames give a signed result: key frame 10 and target 14 give 4, and the reverse
		// order gives -4. Otherwise equal frames give 0, and unindexed ones fall back to transient
		// data, or to -1 when there is no stream table.
		if (targetFrame.HasIndex && keyFrame.HasIndex)
			return new ValueTask<int>(targetFrame.Index - keyFrame.Index);

		if (targetFrame.Equals(keyFrame))
			return new ValueTask<int>(0);

		lock (_ReadLock)
		{
			var frames = GetStreamFrames(targetFrame.StreamIndex);

			return new ValueTask<int>(frames?.GetDistance(keyFrame, targetFrame) ?? -1);
		}
	}

	public ValueTask AddTransientFrames(IEnumerable<IndexFrame> frameData, int streamIndex, SeekMode seekMode)
	{
		if (frameData is null)
			throw new ArgumentNullException(nameof(frameData));

		// This takes _ReadLock and not the semaphore, so it does not wait for an async holder of
		// _WriteLock.
		lock (_ReadLock)
		{
			GetStreamFrames(streamIndex, true)?
				.AddTransientFrames(frameData, streamIndex, seekMode);
		}

		return default;
	}

	/// <summary>
	/// With create set, an unknown stream gets an empty table, so those callers never see null;
	/// every caller that passes create does so under _ReadLock.
	/// </summary>
	private StreamFrames GetStreamFrames(int streamIndex, bool create = false)
	{
		if (_FramesByStream.TryGetValue(streamIndex, out var streamFrames))
			return streamFrames;
		return create ? (_FramesByStream[streamIndex] = new StreamFrames()) : null;
	}

	/// <summary>
	/// Find a decoded frame corresponding to the original packet position from the source file.
	/// </summary>
	public ValueTask<Frame> FindFrameByOriginalBytePosition(Frame originalFrame)
	{
		// Only exact original-byte-position matches count. When the frame's own stream has none,
		// every stream is searched, including that one again, and the first hit wins.
		if (originalFrame?.OriginalBytePosition == null)
			return default;

		lock (_ReadLock)
		{
			var index = originalFrame.StreamIndex;
			// This method reads the dictionary under _ReadLock.
			var frames = GetStreamFrames(index);

			var result = frames?.GetFrameByOriginalBytePosition(originalFrame);
			// If there's no result, look for a match in other streams
			if (result == null)
			{
				foreach (var stream in _FramesByStream.Values)
				{
					result = stream.GetFrameByOriginalBytePosition(originalFrame);
					if (result != null)
						break;
				}
			}

			return new ValueTask<Frame>(result);
		}
	}

	/// <summary>
	/// Takes the nearest frame by Pts in the frame's own stream, and tries each stream in turn only
	/// if that gives null.
	/// </summary>
	public ValueTask<Frame> GetNearestFrameByPts(Frame originalFrame)
	{
		if (originalFrame?.Pts == null)
			return default;

		lock (_ReadLock)
		{
			var index = originalFrame.StreamIndex;
			var frames = GetStreamFrames(index);

			var result = frames?.GetClosestFrameByPts(originalFrame);
			// If there's no result, look for a match in other streams
			if (result == null)
			{
				foreach (var stream in _FramesByStream.Values)
				{
					result = stream.GetClosestFrameByPts(originalFrame);
					if (result != null)
						break;
				}
			}

			return new ValueTask<Frame>(result);
		}
	}
}
