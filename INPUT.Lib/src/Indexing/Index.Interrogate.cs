/*
 * Finds the key frame that lies |frameIndex| key frames away from currentFrame. It steps one frame
 * at a time, forward for a non-negative frameIndex and backward otherwise, and returns the last
 * key frame taken; a frameIndex of 0 takes nothing and yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using INPUT.Lib.Models;
using INPUT.Lib.Models.Framing;

namespace INPUT.Lib.Indexing;

partial class Index
{
	#region Get next/previous frame

	public async ValueTask<Frame> GetKeyFrame(Frame currentFrame, int frameIndex, SeekMode mode, CancellationToken token)
	{
		return await GetKeyFrames(frameIndex >= 0)
			.Take(Math.Abs(frameIndex))
			.LastOrDefaultAsync(x => x is not null, token).ConfigureAwait(false);

		async IAsyncEnumerable<Frame> GetKeyFrames(bool forward)
		{
			var nextFrame = currentFrame;
			while (nextFrame is not null)
			{
				var next = (forward) ?
					await GetNextFrame(nextFrame, mode, token).ConfigureAwait(false) :
					await GetPreviousFrame(nextFrame, mode, token).ConfigureAwait(false);

				// A step that returns the same index marks the start of the stream, because
				// stepping back from index 0 stays at 0.
				if (next is null || next.Index == nextFrame.Index)
					yield break;

				nextFrame = next;

				if (nextFrame?.IsKeyFrame is true)
				{
					yield return nextFrame;
				}
			}
		}
	}
	#endregion
}
