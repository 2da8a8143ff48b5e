/*
 * Keeps a bounded list of Gop objects, each keyed by its key frame's byte position. AddFrame and
 * GetGopByKeyPosition find or create the Gop for a position, so there is at most one per position,
 * which the SingleOrDefault lookups rely on. Every member takes one Lock. AddGop and CleanupCache
 * enter it again while their callers already hold it, which the reentrant Lock allows.
 */
using INPUT.Lib.Ffmpeg;
using INPUT.Lib.Extensions;
using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Cache;

internal class GopCache
{
	private readonly Lock _SyncLock;
	private int _CacheSize;
	private long _LastRequestedBytePosition;

	public GopCache(int cacheSize)
	{
		_CacheSize = cacheSize;
		_SyncLock = new Lock();
		Gops = new List<Gop>();
	}

	private List<Gop> Gops { get; }

	internal Gop AddFrame(AvFrameWrapper frameWrapper)
	{
		ArgumentNullException.ThrowIfNull(frameWrapper);
		using (_SyncLock.EnterScope())
		{
			Gop? gop = Gops.SingleOrDefault(x => x.KeyFrameBytePosition == frameWrapper.KeyFrameBytePosition);
			if (gop == null)
			{
				gop = new Gop( frameWrapper.KeyFrameBytePosition );
				AddGop(gop);
			}

			gop.Add(frameWrapper);
			return gop;
		}
	}

	public bool HasCompletedGopWithKeyPosition(long keyFrameBytePosition)
	{
		using (_SyncLock.EnterScope())
		{
			return Gops.Any(x => x.KeyFrameBytePosition == keyFrameBytePosition && x.IsComplete);
		}
	}

	public Gop GetGopByKeyPosition(long keyFrameBytePosition)
	{
		using (_SyncLock.EnterScope())
		{
			Gop? gop = Gops.SingleOrDefault(x => x.KeyFrameBytePosition == keyFrameBytePosition);
			if (gop == null)
			{
				gop = new Gop( keyFrameBytePosition );
				AddGop(gop);
			}

			return gop;
		}
	}

	private void AddGop(Gop gop)
	{
		if (gop != null)
			using (_SyncLock.EnterScope())
			{
				Gops.Add(gop);
				CleanupCache(gop);
			}
	}

	private void CleanupCache(Gop mostRecentGop)
	{
		using (_SyncLock.EnterScope())
		{
			// A size of zero or less still keeps one Gop. Each pass evicts the Gop farthest from
			// the last requested position, never the one just added. Example: with size 2, Gops at
			// 100 and 500, a new one at 900 and the last request at 450, the Gop at 100 goes.
			while (Gops.Count > Math.Max(_CacheSize, 1))
			{
				Gop gop = Gops
				          .Where(x => x != mostRecentGop)
				          .OrderByDescending(x => Math.Abs(x.KeyFrameBytePosition - _LastRequestedBytePosition))
				          .First();
				Gops.Remove(gop);
			}
		}
	}

	internal bool HasGopStartingWithKeyFrame(Frame previousKeyFrame)
	{
		using (_SyncLock.EnterScope())
		{
			return Gops.Any(x => x.KeyFrameBytePosition == previousKeyFrame.BytePosition);
		}
	}

	internal void Reset()
	{
		using (_SyncLock.EnterScope())
		{
			Gops.Clear();
		}
	}

	internal AvFrameWrapper? GetFrameWrapper(Frame applicationFrame, int offset, SeekMode seekMode)
	{
		using var _ = _SyncLock.EnterScope();
		// Only this call moves the reference point used for eviction.
		_LastRequestedBytePosition = applicationFrame.BytePosition;
		IEnumerable<Gop> gops = Gops
		                        .Where(x => x.HasFrame(applicationFrame));
		// Only the sign of offset counts. Of the Gops holding the frame, the one with the most
		// frames before (for a negative offset) or after (otherwise) is asked. The result is null
		// if no Gop holds the frame.
		return offset switch
		{
			< 0 => gops.OrderBy( y => y.FramesBefore( applicationFrame, seekMode ) ).LastOrDefault()?.GetPreviousFrame(applicationFrame, seekMode) ,
			0 => gops.OrderBy( y => y.FramesAfter( applicationFrame, seekMode ) ).LastOrDefault()?.GetFrame(applicationFrame, seekMode) ,
			> 0 => gops.OrderBy( y => y.FramesAfter( applicationFrame, seekMode ) ).LastOrDefault()?.GetNextFrame(applicationFrame, seekMode)
		};
	}
}
