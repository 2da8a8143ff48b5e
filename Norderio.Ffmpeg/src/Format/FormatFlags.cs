namespace Norderio.Ffmpeg.Format;

[Flags]
public enum FormatFlags
{
	None = 0,

	/// <summary>
	/// Demuxer will use avio_open, no opened file should be provided by the caller.
	/// </summary>
	NoFile = 0x1,

	/// <summary>
	/// Needs '%d' in filename.
	/// </summary>
	NeedNumber = 0x2,

	/// <summary>
	/// Show format stream IDs numbers.
	/// </summary>
	ShowIds = 0x8,

	/// <summary>
	/// Format wants global header.
	/// </summary>
	GlobalHeader = 0x40,

	/// <summary>
	/// Format does not need / have any timestamps.
	/// </summary>
	NoTimestamps = 0x80,

	/// <summary>
	/// Use generic index building code.
	/// </summary>
	GenericIndex = 0x100,

	/// <summary>
	/// Format allows timestamp discontinuities. Note, muxers always require valid (monotone) timestamps.
	/// </summary>
	TsDiscont = 0x200,

	/// <summary>
	/// Format allows variable fps.
	/// </summary>
	VariableFps = 0x400,

	/// <summary>
	/// Format does not need width/height.
	/// </summary>
	NoDimensions = 0x800,

	/// <summary>
	/// Format does not require any streams.
	/// </summary>
	NoStreams = 0x1000,

	/// <summary>
	/// Format does not allow to fall back on binary search via read_timestamp.
	/// </summary>
	NoBinSearch = 0x2000,

	/// <summary>
	/// Format does not allow to fall back on generic search.
	/// </summary>
	NoGenSearch = 0x4000,

	/// <summary>
	/// Format does not allow seeking by bytes.
	/// </summary>
	NoByteSeek = 0x8000,

	/// <summary>
	/// Format is experimental
	/// </summary>
	Experimental = 0x4,

	/// <summary>
	/// Format does not require strictly increasing timestamps, but they must still be monotonic.
	/// </summary>
	TsNonStrict = 0x20000,

	/// <summary>
	/// Format allows muxing negative timestamps.
	/// </summary>
	TsNegative = 0x40000,

	/// <summary>
	/// Seeking is done by presentation timestamp rather than by decode timestamp.
	/// </summary>
	SeekToPts = 0x4000000,
}
