/*
 * Keeps, for each stream, a table of frames loaded from a full index plus transient runs of frames
 * seen before the index is loaded, and answers lookups by index, byte position, presentation time
 * and original byte position. Index picks its loading source with GetLoader and derives its
 * timecode flag with ParseTimestamps. Each StreamFrames lookup first tries an exact match in the
 * loaded table. When nothing matches, it asks TransientData while the index is not loaded and
 * takes the nearest loaded frame once it is. TransientData groups frames into FrameData runs, each
 * with its own byte and time bounds, and DoneAddingFrames drops them after a load completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using INPUT.Lib.Indexing.Remote;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;
using INPUT.Lib.Utilities;

using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Indexing;

partial class Index
{
	/// <summary>
	/// A stored index file, when present, takes priority over FrameSource.
	/// </summary>
	private IIndexFrameSource GetLoader()
	{
		if (_FileLoader.HasIndexFile)
			return _FileLoader;

		return FrameSource;
	}

	/// <summary>
	/// Frames of each stream are walked in index order, and each parse receives the last timestamp
	/// found so far, which is kept when a frame yields none. The result is true when at least one
	/// stream ends with a timestamp.
	/// </summary>
	private bool ParseTimestamps()
	{
		var hasTimestamps = false;
		foreach (var streamFrame in _FramesByStream.Values)
		{
			DateTime? dt = null;
			foreach (var frame in streamFrame.GetFrames())
			{
				dt = frame.ParseTimestamp(dt) ?? dt;
			}
			hasTimestamps |= dt.HasValue;
		}
		return hasTimestamps;
	}

	private class StreamFrames
	{
		public StreamFrames()
		{
			Frames = new IndexedList<Frame>();
			// Index is the only unique key; byte position, Pts and original byte position may
			// repeat among frames.
			_IndexKey = Frames.AddUniqueIndex(x => x.Index);
			
			_BytePositionKey = Frames.AddIndex(x => x.BytePosition);

			_TimePositionKey = Frames.AddIndex(x => x.Pts);

			_OriginalBytePositionKey = Frames.AddIndex(x => x.OriginalBytePosition);
		}

		private IndexedList<Frame> Frames { get; }

		private readonly string _IndexKey;

		private readonly string _BytePositionKey;

		private readonly string _TimePositionKey;

		private readonly string _OriginalBytePositionKey;
		
		public int Count => Frames.Count;

		/// <summary>
		/// Pts is matched only when it has a value; byte position is tried next, and transient
		/// frames last.
		/// </summary>
		public bool Contains(TempFrame frame)
		{
			if (frame.Pts.HasValue &&
				0 <= Frames.IndexOf(frame, _TimePositionKey))
				return true;
			if (0 <= Frames.IndexOfValue(frame.BytePosition, _BytePositionKey, 0))
				return true;
			return _TransientData.Contains(frame);
		}

		private readonly TransientData _TransientData = new();

		public void AddTransientFrames(IEnumerable<IndexFrame> frameData, int streamIndex, SeekMode seekMode)
		{
			_TransientData.Add(frameData, streamIndex, seekMode);
		}

		/// <summary>
		/// An exact byte-position match also fills in its frame type when still unset. Without a
		/// match, transient frames are searched before the index is loaded, and the nearest loaded
		/// frame by byte position is taken afterwards.
		/// </summary>
		public Frame GetClosestFrame(Frame frameData, bool indexLoaded)
		{
			var exactMatchIndex = Frames.IndexOfValue(frameData.BytePosition, _BytePositionKey, 0);
			if (exactMatchIndex >= 0)
			{
				Frames[exactMatchIndex].UpdateFrameTypeIfNotSet(frameData.FrameType);
				return Frames[exactMatchIndex];
			}

			if (!indexLoaded)
				return _TransientData.GetNearest(frameData);

			return Frames.GetNearest(frameData.BytePosition, _BytePositionKey, BytePositionCompare);
		}

		/// <summary>
		/// Picks whichever frame lies closer to the source position, with ties going to x: for
		/// source 100, x at 90 and y at 110 are both 10 away, so x wins.
		/// </summary>
		private static Frame BytePositionCompare(long sourceBytePosition, Frame x, Frame y)
		{
			return (Math.Abs(sourceBytePosition - x.BytePosition) <= Math.Abs(sourceBytePosition - y.BytePosition)) ?
				x : y;
		}

		/// <summary>
		/// Exact lookup only: returns null when no loaded frame has this original byte position,
		/// and transient frames are not searched.
		/// </summary>
		public Frame GetFrameByOriginalBytePosition(Frame frameData)
		{
			var exactMatchIndex = Frames.IndexOfValue(frameData.OriginalBytePosition, _OriginalBytePositionKey, 0);
			if (exactMatchIndex >= 0)
			{
				Frames[exactMatchIndex].UpdateFrameTypeIfNotSet(frameData.FrameType);
				return Frames[exactMatchIndex];
			}

			return null;
		}

		public Frame GetClosestFrameByOriginalBytePosition(Frame frameData)
		{
			return GetFrameByOriginalBytePosition(frameData) ?? 
				Frames.GetNearest(frameData.OriginalBytePosition, _OriginalBytePositionKey, OriginalBytePositionCompare);
		}

		/// <summary>
		/// Unlike GetClosestFrame, this ignores the loaded state and never consults transient
		/// frames.
		/// </summary>
		public Frame GetClosestFrameByPts(Frame frameData)
		{
			var exactMatchIndex = Frames.IndexOfValue(frameData.Pts, _TimePositionKey, 0);
			if (exactMatchIndex >= 0)
			{
				Frames[exactMatchIndex].UpdateFrameTypeIfNotSet(frameData.FrameType);
				return Frames[exactMatchIndex];
			}

			return Frames.GetNearest(frameData.Pts, _TimePositionKey, PtsCompare);
		}

		/// <summary>
		/// A null source keeps x, and a frame with no original position loses to one that has it;
		/// otherwise the nearer one wins, with ties going to x.
		/// </summary>
		private static Frame OriginalBytePositionCompare(long? sourceBytePosition, Frame x, Frame y)
		{
			var xValue = x?.OriginalBytePosition;
			var yValue = y?.OriginalBytePosition;
			
			if (sourceBytePosition == null)
				return x;
			if (yValue == null)
				return x;
			if (xValue == null)
				return y;
			
			return (Math.Abs(sourceBytePosition.Value - xValue.Value) <= Math.Abs(sourceBytePosition.Value - yValue.Value)) ?
				x : y;
		}

		/// <summary>
		/// A null source keeps x. A frame with null Pts or a Pts of long.MinValue loses to the
		/// other, and equal Pts keep x; otherwise the smaller distance wins, so for source 50 with
		/// x at 40 and y at 55, y is returned.
		/// </summary>
		private static Frame PtsCompare(long? sourcePts, Frame x, Frame y)
		{
			if (sourcePts == null)
				return x;
			if (x.Pts == null)
				return y;
			if (y.Pts == null)
				return x;
			if (x.Pts.Value == y.Pts.Value)
				return x;
			if (y.Pts.Value == long.MinValue)
				return x;
			if (x.Pts.Value == long.MinValue)
				return y;
			return (Math.Abs(sourcePts.Value - x.Pts.Value) <= Math.Abs(sourcePts.Value - y.Pts.Value)) ?
				x : y;
		}

		/// <summary>
		/// Before the index is loaded, addData records the frame in transient data first, so the
		/// byte-position lookup that follows can find it; without addData only an already recorded
		/// frame is returned.
		/// </summary>
		public Frame FromFrameData(VideoFrameData frameData, bool indexLoaded, bool addData)
		{
			var exactMatchIndex = Frames.IndexOfValue(frameData.BytePosition, _BytePositionKey, 0);
			if (exactMatchIndex >= 0)
			{
				Frames[exactMatchIndex].UpdateFrameTypeIfNotSet(frameData.FrameType);
				return Frames[exactMatchIndex];
			}

			if (!indexLoaded)
			{
				if (addData)
					_TransientData.Add(frameData);
				return _TransientData.FromBytePosition(frameData.BytePosition);
			}

			return Frames.GetNearest(frameData.BytePosition, _BytePositionKey, BytePositionCompare);
		}

		/// <summary>
		/// Audio frames match on Pts, and an exact match leaves the frame type untouched. The
		/// transient lookup uses TimePosition instead of Pts.
		/// </summary>
		public Frame FromFrameData(AudioFrameData frameData, bool indexLoaded, bool addData)
		{
			var exactMatchIndex = Frames.IndexOfValue<long?>(frameData.Pts, _TimePositionKey, 0);
			if (exactMatchIndex >= 0)
			{
				return Frames[exactMatchIndex];
			}

			if (!indexLoaded)
			{
				if (addData)
					_TransientData.Add(frameData);

				var frame = _TransientData.FromTimePosition(frameData.TimePosition);
				if (frame != null)
					return frame;
				return null;
			}

			return Frames.GetNearest<long?>(frameData.Pts, _TimePositionKey, PtsCompare);
		}

		/// <summary>
		/// Indexed frames move by offset in the unique index, clamped at 0. Stepping back from
		/// index 0 therefore returns index 0 again, and stepping past the last index returns null.
		/// Frames without an index go to transient data in the given seek mode.
		/// </summary>
		public Frame FromFrame(Frame startingFrame, int offset, SeekMode seekMode)
		{
			if (startingFrame.HasIndex)
			{
				var targetIndex = startingFrame.Index + offset;
				if (targetIndex < 0)
					targetIndex = 0;
				var exactMatchIndex = Frames.IndexOfValue(targetIndex, _IndexKey, 0);
				if (exactMatchIndex >= 0)
				{
					return Frames[exactMatchIndex];
				}
				return null;
			}
			return _TransientData.FromFrame(startingFrame, offset, seekMode);
		}

		/// <summary>
		/// Indexed frames walk the loaded table in descending index order from the given frame and
		/// return the first key frame, or null if there is none; frames without an index are looked
		/// up in transient data by byte position.
		/// </summary>
		public Frame GetPreviousKeyFrame(Frame frame, CancellationToken token)
		{
			if (frame.HasIndex)
			{
				foreach (var eachFrame in Frames.OrderByDescending(_IndexKey, frame))
				{
					token.ThrowIfCancellationRequested();
					if (!eachFrame.IsKeyFrame)
						continue;
					return eachFrame;
				}
				return null;
			}
			else
			{
				return _TransientData.PreviousKeyFrame(frame);
			}
		}

		public Frame GetPreviousKeyFrameByBytePosition(long position)
		{
			Frame lastKeyFrame = null;
			var isFirst = true;
			// The first frame seen has the highest byte position; if even that lies before
			// position, the loaded table is skipped and transient data answers. Otherwise the
			// first key frame strictly before position wins. With key frames at 100 and 300 and a
			// plain frame at 200, position 250 skips 300 and 200 and returns 100.
			foreach (var eachFrame in Frames.OrderByDescending(_BytePositionKey))
			{
				if (isFirst && eachFrame.BytePosition < position)
				{
					break;
				}
				isFirst = false;
				if (!eachFrame.IsKeyFrame)
				{
					continue;
				}

				if (eachFrame.BytePosition >= position)
				{
					continue;
				}

				lastKeyFrame = eachFrame;
				break;
			}

			if (lastKeyFrame is not null) 
				return lastKeyFrame;
			
			lastKeyFrame = _TransientData.PreviousKeyFrameByBytePosition(position);

			return lastKeyFrame;
		}

		/// <summary>
		/// When both frames are indexed the result is a signed difference; otherwise transient data
		/// gives an absolute count of positions, or -1 when either frame is missing.
		/// </summary>
		public int GetDistance(Frame keyFrame, Frame targetFrame)
		{
			if (targetFrame.HasIndex && keyFrame.HasIndex)
			{
				return targetFrame.Index - keyFrame.Index;
			}

			return _TransientData.GetDistance(targetFrame, keyFrame);
		}

		/// <summary>
		/// Clears only the loaded table; transient data stays.
		/// </summary>
		public void ClearFrames()
		{
			Frames.Clear();
		}

		/// <summary>
		/// Runs after a complete load, dropping transient frames because the loaded table now
		/// answers.
		/// </summary>
		public void DoneAddingFrames()
		{
			_TransientData.Clear();
		}

		public void AddFrames(IEnumerable<Frame> frames)
		{
			Frames.AddRange(frames);
		}

		/// <summary>
		/// Ordered by frame index.
		/// </summary>
		public IEnumerable<Frame> GetFrames()
		{
			return Frames.OrderBy(_IndexKey);
		}

		/// <summary>
		/// Runs of frames recorded before the index is loaded. New runs go to the front of the
		/// list, so lookups that stop at the first covering run prefer the most recently created
		/// one.
		/// </summary>
		private class TransientData
		{
			private readonly List<FrameData> _DataByStartingPosition = new();

			private class FrameData
			{
				/// <summary>
				/// Time bounds start at inverted extremes so the first frame with a Pts sets both.
				/// Byte bounds start at 0, so the first frame sets the minimum through the Count
				/// check.
				/// </summary>
				public FrameData()
				{
					Frames = new IndexedList<Frame>();
					_BytePositionIndexKey = Frames.AddIndex(x => x.BytePosition);
					_TimePositionIndexKey = Frames.AddIndex(x => x.Pts);
					MinTimePosition = long.MaxValue;
					MaxTimePosition = long.MinValue;
				}

				private readonly string _BytePositionIndexKey;

				private readonly string _TimePositionIndexKey;

				public long MinBytePosition { get; private set; }

				public long MaxBytePosition { get; private set; }

				public long MinTimePosition { get; private set; }

				public long MaxTimePosition { get; private set; }

				/// <summary>
				/// The first non-empty value sticks; assigning any other value afterwards throws,
				/// so one run never mixes seek identifiers.
				/// </summary>
				public Guid SeekId
				{
					get
					{
						return _SeekId;
					}
					set
					{
						if (_SeekId == Guid.Empty)
							_SeekId = value;
						if (_SeekId != value)
							throw new InvalidOperationException();
					}
				}

				private Guid _SeekId;

				private IndexedList<Frame> Frames { get; }

				/// <summary>
				/// Duplicates are detected on the key chosen by seekMode, and only newly added
				/// frames widen the bounds. A null Pts compares false and leaves the time bounds
				/// unchanged.
				/// </summary>
				public void Add(IEnumerable<IndexFrame> indexFrames, int streamIndex, SeekMode seekMode)
				{
					foreach (var indexFrame in indexFrames)
					{
						var frame = new TempFrame(indexFrame, streamIndex);

						if (Frames.AddUnique(frame, seekMode == SeekMode.Bytes ? _BytePositionIndexKey : _TimePositionIndexKey))
						{
							if ((Frames.Count == 1) ||
								(frame.BytePosition < MinBytePosition)
								)
								MinBytePosition = frame.BytePosition;

							if (frame.BytePosition > MaxBytePosition)
								MaxBytePosition = frame.BytePosition;

							if (frame.Pts < MinTimePosition)
								MinTimePosition = frame.Pts ?? long.MinValue;

							if (frame.Pts > MaxTimePosition)
								MaxTimePosition = frame.Pts ?? long.MaxValue;
						}
					}
				}

				/// <summary>
				/// A SeekId that differs from the run's throws before anything is added. Video
				/// frames widen both byte and time bounds, audio frames widen only time bounds, and
				/// any other data type throws; frames are added without a uniqueness check.
				/// </summary>
				public void Add(IFrameData data)
				{
					SeekId = data.SeekId;

					switch (data)
					{
						case VideoFrameData videoFrameData:
							Frames.Add(new TempFrame(videoFrameData));
							if ((Frames.Count == 1) ||
								(videoFrameData.BytePosition < MinBytePosition)
								)
								MinBytePosition = videoFrameData.BytePosition;

							if (videoFrameData.BytePosition > MaxBytePosition)
								MaxBytePosition = videoFrameData.BytePosition;

							if (videoFrameData.Pts < MinTimePosition)
								MinTimePosition = videoFrameData.Pts;

							if (videoFrameData.Pts > MaxTimePosition)
								MaxTimePosition = videoFrameData.Pts;
							break;

						case AudioFrameData audioFrameData:
							Frames.Add(new TempFrame(audioFrameData));
							if ((Frames.Count == 1) ||
								(audioFrameData.TimePosition < MinTimePosition)
								)
								MinTimePosition = (long)audioFrameData.TimePosition;

							if (audioFrameData.TimePosition > MaxTimePosition)
								MaxTimePosition = (long)audioFrameData.TimePosition;
							break;

						default:
							throw new InvalidOperationException($"{data.GetType().FullName} is not supported");
					}
				}

				public bool Contains(TempFrame frameRequest)
				{
					if (0 <= Frames.IndexOf(frameRequest, _TimePositionIndexKey))
						return true;
					if (0 <= Frames.IndexOf(frameRequest, _BytePositionIndexKey))
						return true;
					return false;
				}

				public Frame FromBytePosition(long bytePosition, int offset = 0)
				{
					var index = Frames.IndexOfValue(bytePosition, _BytePositionIndexKey, offset);
					if (index >= 0)
					{
						return Frames[index];
					}
					return null;
				}

				public Frame FromTimePosition(long? timePosition, int offset = 0)
				{
					var index = Frames.IndexOfValue(timePosition, _TimePositionIndexKey, offset);
					if (index >= 0)
						return Frames[index];

					return null;
				}

				/// <summary>
				/// The length is capped at the frames remaining from the match: with 10 frames, a
				/// match at position 7 and count 5 gives min(11, 9) - 7 + 1 = 3 frames. The result
				/// is null when the starting frame is not in this run.
				/// </summary>
				public Frame[] FrameRange(Frame startingFrame, int count)
				{
					var index = Frames.IndexOfValue(startingFrame.BytePosition, _BytePositionIndexKey, 0);
					if (index >= 0)
					{
						var result = new Frame[Math.Min(index + count - 1, Frames.Count - 1) - index + 1];
						Frames.CopyTo(index, result, 0, result.Length);
						return result;
					}
					return null;
				}

				public Frame PreviousKeyFrameByBytePosition(Frame frame)
				{
					return Frames.OrderByDescending(_BytePositionIndexKey, frame).FirstOrDefault(x => x.IsKeyFrame);
				}

				public Frame PreviousKeyFrameBeforeBytePosition(long position)
				{
					// The position need not be a frame's own, so the walk starts at the frame before it.
					var before = Frames.GetNearest(position, _BytePositionIndexKey, static (long _, Frame previous, Frame _) => previous);
					return before is null ? null : Frames.OrderByDescending(_BytePositionIndexKey, before).FirstOrDefault(x => x.IsKeyFrame && x.BytePosition < position);
				}

				public Frame NextKeyFrameByBytePosition(Frame frame)
				{
					return Frames.OrderBy(_BytePositionIndexKey, frame).FirstOrDefault(x => x.IsKeyFrame);
				}

				/// <summary>
				/// The distance is the absolute gap between the two frames' positions in the
				/// byte-position index, so positions 3 and 7 give 4; the result is -1 when either
				/// frame is absent.
				/// </summary>
				public int GetDistance(Frame frame1, Frame frame2)
				{
					var frame1Index = Frames.IndexOfValue(frame1.BytePosition, _BytePositionIndexKey, 0);
					if (frame1Index >= 0)
					{
						var frame2Index = Frames.IndexOfValue(frame2.BytePosition, _BytePositionIndexKey, 0);
						if (frame2Index >= 0)
						{
							return Math.Abs(frame1Index - frame2Index);
						}
					}
					return -1;
				}

				/// <summary>
				/// Linear scan on the key named by seekMode; any other mode gives false.
				/// </summary>
				public bool Contains(IndexFrame frameRequest, SeekMode seekMode)
				{
					var bytePos = frameRequest.PacketPosition;
					var timePos = frameRequest.Pts;
					return seekMode == SeekMode.Time ?
						Frames.Any(x => x.Pts == timePos) :
						seekMode == SeekMode.Bytes ?
							Frames.Any(x => x.BytePosition == bytePos) :
							false;
				}

				public Frame GetNearestFrameByBytePosition(Frame targetFrame)
				{
					return Frames.GetNearest(targetFrame.BytePosition, _BytePositionIndexKey, StreamFrames.BytePositionCompare);
				}

				public Frame GetNearestFrameByPts(Frame targetFrame)
				{
					return Frames.GetNearest(targetFrame.Pts, _TimePositionIndexKey, StreamFrames.PtsCompare);
				}
			}

			/// <summary>
			/// Only the batch's first and last frames are tested. A run holding both means the
			/// batch is already covered, and the batch is dropped. A run holding one of them
			/// absorbs the batch. Otherwise a new run is created at the front.
			/// </summary>
			public void Add(IEnumerable<IndexFrame> data, int streamIndex, SeekMode seekMode)
			{
				if (!data.Any())
					return;

				var indexFrames = data.ToList();
				var minFrame = indexFrames.First();
				var maxFrame = indexFrames.Last();
				foreach (var streamData in _DataByStartingPosition)
				{
					var containsMin = streamData.Contains(minFrame, seekMode);
					var containsMax = streamData.Contains(maxFrame, seekMode);

					if (containsMin && containsMax)
						return;

					if (containsMin || containsMax)
					{
						streamData.Add(indexFrames, streamIndex, seekMode);
						return;
					}
				}
				var newFrameData = new FrameData();
				newFrameData.Add(indexFrames, streamIndex, seekMode);
				_DataByStartingPosition.Insert(0, newFrameData);
			}

			/// <summary>
			/// Streamed frame data is grouped by SeekId, one run per seek.
			/// </summary>
			public void Add(IFrameData data)
			{
				var foundData = _DataByStartingPosition.FirstOrDefault(x => x.SeekId == data.SeekId);
				if (foundData is null)
				{
					foundData = new FrameData();
					_DataByStartingPosition.Insert(0, foundData);
				}
				foundData.Add(data);
			}

			public bool Contains(TempFrame frameRequest)
			{
				return _DataByStartingPosition.Any(x => x.Contains(frameRequest));
			}

			/// <summary>
			/// Only runs whose byte bounds include the position are asked, and the first exact hit
			/// wins.
			/// </summary>
			public Frame FromBytePosition(long bytePosition)
			{
				foreach (var each in _DataByStartingPosition
					.Where(fd => fd.MinBytePosition <= bytePosition &&
						!(fd.MaxBytePosition < bytePosition)))
				{
					var frame = each.FromBytePosition(bytePosition);
					if (frame is not null)
						return frame;
				}

				return null;
			}

			/// <summary>
			/// The time is cast to long for the exact lookup, so a fractional time only matches its
			/// truncated value.
			/// </summary>
			public Frame FromTimePosition(double timePosition)
			{
				foreach (var each in _DataByStartingPosition
					.Where(fd => fd.MinTimePosition <= timePosition &&
						fd.MaxTimePosition >= timePosition))
				{
					var frame = each.FromTimePosition((long)timePosition);
					if (frame is not null)
						return frame;
				}

				return null;
			}

			/// <summary>
			/// Only the first run whose bounds cover the starting frame is asked; its answer,
			/// including null, is returned without trying other runs.
			/// </summary>
			public Frame FromFrame(Frame startingFrame, int offset, SeekMode seekMode)
			{
				switch (seekMode)
				{
					case SeekMode.Time:
						foreach (var each in _DataByStartingPosition
							.Where(fd => fd.MinTimePosition <= startingFrame.Pts &&
								fd.MaxTimePosition >= startingFrame.Pts))
						{
							return each.FromTimePosition(startingFrame.Pts, offset);
						}
						break;

					case SeekMode.Bytes:
						foreach (var each in _DataByStartingPosition
							.Where(fd => fd.MinBytePosition <= startingFrame.BytePosition &&
								!(fd.MaxBytePosition < startingFrame.BytePosition)
								))
						{
							return each.FromBytePosition(startingFrame.BytePosition, offset);
						}
						break;

					default:
						throw new InvalidOperationException("Unexpected seek mode");
				}
				return null;
			}

			/// <summary>
			/// Among covering runs the longest range wins; the result is null when no run covers
			/// the frame.
			/// </summary>
			public Frame[] RangeFromFrame(Frame startingFrame, int count)
			{
				Frame[] result = null;

				foreach (var each in _DataByStartingPosition.Where(fd =>
					fd.MinBytePosition <= startingFrame.BytePosition &&
					!(fd.MaxBytePosition < startingFrame.BytePosition)))
				{
					var thisResult = each.FrameRange(startingFrame, count);
					if ((thisResult?.Length ?? 0) > (result?.Length ?? 0))
					{
						result = thisResult;
					}
				}
				return result;
			}

			public Frame PreviousKeyFrame(Frame frame)
			{
				foreach (var each in _DataByStartingPosition.Where(fd =>
					fd.MinBytePosition <= frame.BytePosition &&
					!(fd.MaxBytePosition < frame.BytePosition)))
				{
					var thisResult = each.PreviousKeyFrameByBytePosition(frame);
					if (thisResult is not null)
						return thisResult;
				}
				return null;
			}

			public Frame NextKeyFrame(Frame frame)
			{
				foreach (var each in _DataByStartingPosition.Where(fd =>
					fd.MinBytePosition <= frame.BytePosition &&
					!(fd.MaxBytePosition < frame.BytePosition)))
				{
					var thisResult = each.NextKeyFrameByBytePosition(frame);
					if (thisResult is not null)
						return thisResult;
				}
				return null;
			}

			/// <summary>
			/// A run must cover both frames' byte positions; the first non-negative distance wins,
			/// and -1 is returned otherwise.
			/// </summary>
			public int GetDistance(Frame frame1, Frame frame2)
			{
				foreach (var each in _DataByStartingPosition.Where(fd =>
					fd.MinBytePosition <= frame1.BytePosition &&
					fd.MaxBytePosition >= frame1.BytePosition &&
					fd.MinBytePosition <= frame2.BytePosition &&
					!(fd.MaxBytePosition < frame2.BytePosition)))
				{
					var result = each.GetDistance(frame1, frame2);
					if (result >= 0)
						return result;
				}
				return -1;
			}

			public void Clear()
			{
				_DataByStartingPosition.Clear();
			}

			/// <summary>
			/// As in FromFrame, only the first covering run is searched.
			/// </summary>
			public Frame GetNearest(Frame targetFrame)
			{
				foreach (var each in _DataByStartingPosition.Where(fd =>
					fd.MinBytePosition <= targetFrame.BytePosition &&
					!(fd.MaxBytePosition < targetFrame.BytePosition)))
				{
					return each.GetNearestFrameByBytePosition(targetFrame);
				}
				return null;
			}

			/// <summary>
			/// The first covering run that has a key frame strictly before position answers.
			/// </summary>
			public Frame PreviousKeyFrameByBytePosition(long position)
			{
				foreach (var each in _DataByStartingPosition.Where(fd =>
					fd.MinBytePosition <= position &&
					!(fd.MaxBytePosition < position)))
				{
					var thisResult = each.PreviousKeyFrameBeforeBytePosition(position);
					if (thisResult is not null)
						return thisResult;
				}
				return null;
			}
		}
	}
}
