namespace Norderio.Ffmpeg.Format;

/// <summary>
/// Bit values must match the native format-context flags, because the enum is combined and passed
/// to the native library as is.
/// </summary>
[Flags]
public enum FormatContextOptions
{
	/// <summary>
	/// Generate missing pts even if it requires parsing future frames.
	/// </summary>
	GeneratePts = 0x1,

	/// <summary>
	/// Ignore index.
	/// </summary>
	IgnoreIndex = 0x2,

	/// <summary>
	/// Do not block when reading packets from input.
	/// </summary>
	NonBlocking = 0x4,

	/// <summary>
	/// Ignore DTS on frames that contain both DTS &amp; PTS
	/// </summary>
	IgnoreDts = 0x8,

	/// <summary>
	/// Do not infer any values from other values, just return what is stored in the container
	/// </summary>
	NoFillIn = 0x10,

	/// <summary>
	/// Do not use AVParsers, you also must set AVFMT_FLAG_NOFILLIN as the fillin code works on frames and no parsing -> no frames.
	/// Also seeking to frames can not work if parsing to find frame boundaries has been disabled
	/// </summary>
	NoParse = 0x20,

	/// <summary>
	/// Do not buffer frames when possible
	/// </summary>
	NoBuffer = 0x40,

	/// <summary>
	/// The caller has supplied a custom AVIOContext, don't avio_close() it.
	/// </summary>
	CustomIO = 0x80,

	/// <summary>
	/// Discard frames marked corrupted
	/// </summary>
	DiscardCorrupt = 0x100,

	/// <summary>
	/// Flush the AVIOContext every packet.
	/// </summary>
	FlushPackets = 0x200,

	/// <summary>
	/// When muxing, try to avoid writing any random/volatile data to the output.
	/// This includes any random IDs, real-time timestamps/dates, muxer version, etc.
	/// This flag is mainly intended for testing
	/// </summary>
	BitExact = 0x400,

	/// <summary>
	/// Try to interleave output packets by DTS
	/// </summary>
	SortDts = 0x10000,

	/// <summary>
	/// Enable fast, but inaccurate seeks for some formats
	/// </summary>
	FastSeek = 0x80000,

	/// <summary>
	/// Auto-insert needed bitstream filters into the stream.
	/// </summary>
	AutoBitstreamFilters = 0x200000,
}
