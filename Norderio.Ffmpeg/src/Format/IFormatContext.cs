/*
 * Describes a media container context that owns an IOContext and its streams. It can add a stream,
 * seek with a logger, and read packets, reporting errors through an out int. WriteHeader and
 * WriteTrailer report their status as int.
 */
using Norderio.Ffmpeg.Codec;

namespace Norderio.Ffmpeg.Format;

public interface IFormatContext : IDisposable
{
	IOContext IOContext { get; }
	StreamsInfo Streams { get; }
	/// <summary>
	/// With no codec argument, the default Codec value is passed.
	/// </summary>
	MediaStream NewStream(Codec.Codec codec = default);
	void Seek(SeekOperation seek, Microsoft.Extensions.Logging.ILogger logger);
	Packet ReadFrame(out int error);
	int WriteHeader(Dictionary<string, string> options = null);
	int WriteTrailer();
}
