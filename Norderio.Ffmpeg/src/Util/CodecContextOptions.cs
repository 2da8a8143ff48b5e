using Norderio.Ffmpeg.Sources;

namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Unsigned, because the top bit (1U &lt;&lt; 31) is used; it must be set on the codec context
/// before the codec is opened.
/// </summary>
[Flags]
public enum CodecContextOptions : uint
{
	/// <summary>
	/// Allow decoders to produce frames with data planes that are not aligned
	/// to CPU requirements (e.g. due to cropping).
	/// </summary>
	Unaligned = 1 << 0,
	/// <summary>
	/// Use fixed qscale.
	/// </summary>
	QScale = 1 << 1,
	/// <summary>
	/// 4 MV per MB allowed / needed.
	/// </summary>
	FourMotionVectors = 1 << 2,
	/// <summary>
	/// Output even those frames that might be corrupted.
	/// </summary>
	OutputCorrupt = 1 << 3,
	/// <summary>
	/// Use qpel MC.
	/// </summary>
	QuarterpelMotionCompensation = 1 << 4,
	/// <summary>
	/// Request the encoder to output reconstructed frames, i.e.\ frames that would
	/// be produced by decoding the encoded bitstream.  These frames may be retrieved by
	/// calling avcodec_receive_frame() immediately after a successful call to
	/// avcodec_receive_packet().
	/// 
	/// Note that the frame is not cloned and will only be valid until the next encode call.
	/// If the caller wants to keep it longer, it must hold on to a reference to the frame.
	/// </summary>
	ReconstructionFrame = 1 << 6,
	/// <summary>
	/// Copies the frame's or packet's opaque user data through to the matching output.
	/// </summary>
	CopyOpaque = 1 << 7,
	/// <summary>
	/// Uses the duration carried on the frame when working out timing.
	/// </summary>
	FrameDuration = 1 << 8,
	/// <summary>
	/// Deprecated
	/// </summary>
	Pass1 = 1 << 9,
	/// <summary>
	/// Deprecated
	/// </summary>
	Pass2 = 1 << 10,
	/// <summary>
	/// Use loop filter.
	/// </summary>
	LoopFilter = 1 << 11,
	/// <summary>
	/// Only decode/encode grayscale.
	/// </summary>
	Grayscale = 1 << 13,
	/// <summary>
	/// Error[?] variables will be set during encoding.
	/// </summary>
	PeakSignalToNoiseRatio = 1 << 15,
	/// <summary>
	/// Use interlaced [inverse] DCT
	/// </summary>
	InterlacedDct = 1 << 18,
	/// <summary>
	/// Force low delay.
	/// </summary>
	LowDelay = 1 << 19,
	/// <summary>
	/// Place global headers in extradata instead of every keyframe.
	/// </summary>
	GlobalHeader = 1 << 22,
	/// <summary>
	/// Use only bitexact stuff (except (I)DCT)
	/// </summary>
	BitExact = 1 << 23,
	/// <summary>
	/// H.263 advanced intra coding / MPEG-4 AC prediction
	/// </summary>
	AcPrediction = 1 << 24,
	/// <summary>
	/// Deprecated
	/// </summary>
	InterlacedMotionEstimation = 1 << 29,

	/// <summary>
	/// Keeps each group of pictures closed, so it can be decoded without frames from the previous
	/// group.
	/// </summary>
	ClosedGroupOfPictures = 1U << 31,
}
