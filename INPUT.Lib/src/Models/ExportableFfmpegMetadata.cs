using System.Collections.Generic;
using INPUT.Lib.Extensions;

namespace INPUT.Lib.Models;

/// <summary>
/// Serializable container of item properties (exportable <see cref="FfmpegMetadata"/>).
/// </summary>
public class ExportableFfmpegMetadata
{
	/// <summary>
	/// Empty constructor.
	/// </summary>
	public ExportableFfmpegMetadata()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableFfmpegMetadata"/> class.
	/// </summary>
	/// <param name="ffmpegMetadata">The FFmpeg metadata from which to build the export container.</param>
	/// <param name="framesByStream">
	/// Frames are streams specific, the caller need to access these via the propritary Frame <c>UnderlyingObject</c> <c>.As</c> method.
	/// If omitted no frames will be exported.
	/// </param>
	/// <exception cref="ArgumentNullException"><paramref name="ffmpegMetadata" /> is <see langword="null"/>.</exception>
	internal ExportableFfmpegMetadata(FfmpegMetadata ffmpegMetadata, Dictionary<int, IEnumerable<ExportableFrame>> framesByStream)
	{
		// A null metadata and a metadata with null Streams are both rejected with the same
		// ArgumentNullException.
		if (ffmpegMetadata?.Streams == null)
		{
			throw new ArgumentNullException(nameof(ffmpegMetadata));
		}

		Format = new ExportableFormat(ffmpegMetadata.Format, ffmpegMetadata.Streams.Count, ffmpegMetadata.Md5Hash);
		Streams = [];

		foreach (var stream in ffmpegMetadata.Streams)
		{
			// Streams with no entry in framesByStream get an empty frame list instead of null.
			framesByStream.TryGetValue(stream.Index, out var frames);
			frames ??= [];

			// Only audio and video streams are exported; other stream kinds are skipped, while
			// StreamCount still counts them.
			if (stream.IsAudio)
			{
				Streams.Add(new ExportableAudioStream(stream, frames));
			}
			else if (stream.IsVideo)
			{
				Streams.Add(new ExportableVideoStream(stream, frames));
			}
		}
	}

	/// <summary>
	/// Gets or sets the container format metadata.
	/// </summary>
	public ExportableFormat Format { get; set; }

	/// <summary>
	/// Gets or sets the list of media streams.
	/// </summary>
	public List<ExportableStreamBase> Streams { get; set; }
}
