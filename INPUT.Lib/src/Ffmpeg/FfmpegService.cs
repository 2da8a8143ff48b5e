/*
 * Opens media inputs as format contexts and exposes a stream's frames as an enumerable, logging
 * through the injected logger.
 */
using System.Collections.Generic;
using System.IO;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Sources;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging;

namespace INPUT.Lib.Ffmpeg
{
	public class FfmpegService : IFfmpegService
	{
		public FfmpegService(ILogger<FfmpegService> logger)
		{
			Logger = logger ?? throw new System.ArgumentNullException(nameof(logger));
		}

		private ILogger<FfmpegService> Logger { get; }

		public IFormatContext LoadFile(string videoFilePath, string format)
		{
			System.ArgumentNullException.ThrowIfNull(videoFilePath);
			// A null or unrecognised format name becomes an empty format name.
			var input = new Norderio.Ffmpeg.Sources.FileInputFormat(videoFilePath, InputFormat.Find(format ?? string.Empty)?.Name ?? string.Empty);

			return Load(input);
		}
		public IFormatContext Load(IInputSource input)
		{
			System.ArgumentNullException.ThrowIfNull(input);
			try
			{
				return new FormatContext(input);
			}
			catch (InvalidDataException)
			{
				// Unreadable data yields null instead of an exception, so callers must check for
				// null; other exceptions still propagate.
				return null;
			}
		}

		public IEnumerable<Frame> GetFrames(IFormatContext formatContext, int streamIndex)
		{
			System.ArgumentNullException.ThrowIfNull(formatContext);

			// Only negative indexes are rejected here; an index past the last stream is not
			// checked.
			if (streamIndex < 0)
				throw new System.ArgumentOutOfRangeException(nameof(streamIndex));

			var frameEnumerable = new Norderio.Ffmpeg.Codec.FrameEnumerable(formatContext, streamIndex, Logger);

			return frameEnumerable;
		}
	}
}
