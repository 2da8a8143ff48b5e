/*
 * Adds a GetFrames overload that first applies a seek to the context, then reads frames from the
 * seek's stream.
 */
using System;
using System.Collections.Generic;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Ffmpeg;

public static class FfmpegServiceMixins
{
	public static IEnumerable<Frame> GetFrames(
		this IFfmpegService ffmpegService,
		IFormatContext fileContext,
		SeekOperation seekOperation,
		ILogger logger)
	{
		ArgumentNullException.ThrowIfNull(ffmpegService);
		ArgumentNullException.ThrowIfNull(fileContext);
		ArgumentNullException.ThrowIfNull(seekOperation);

		// An Unknown seek type skips seeking, so frames are read from the context's current
		// position.
		if (seekOperation.SeekType != SeekType.Unknown)
		{
			fileContext.Seek(seekOperation, logger);
		}

		return ffmpegService.GetFrames(fileContext, seekOperation.StreamIndex);
	}
}
