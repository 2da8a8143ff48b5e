using Norderio.Ffmpeg.Sources;

namespace Norderio.Ffmpeg.Util;

/// <summary>
/// Bit values match the native capability bits in AVCodec.capabilities; gaps in the numbering are
/// bits left unused here.
/// </summary>
[Flags]
public enum CodecCapabilities
{
	/// <summary>
	/// Decoder can use draw_horiz_band callback.
	/// </summary>
	DrawHorizontalBand = 1 << 0,
	/// <summary>
	/// Codec uses get_buffer() or get_encode_buffer() for allocating buffers and
	/// supports custom allocators.
	/// If not set, it might not use get_buffer() or get_encode_buffer() at all, or
	/// use operations that assume the buffer was allocated by
	/// avcodec_default_get_buffer2 or avcodec_default_get_encode_buffer.
	/// </summary>
	DirectRendering1 = 1 << 1,
	/// <summary>
	/// Codec has a nonzero delay and needs to be fed with NULL at the end to get the delayed data.
	/// If this is not set, the codec is guaranteed to never be fed with NULL data
	/// and is therefore guaranteed to not have a delay.
	/// </summary>
	Delay = 1 << 5,
	/// <summary>
	/// Codec can be fed a final frame with a smaller size.
	/// This can be used to prevent truncation of the last audio samples
	/// </summary>
	SmallLastFrame = 1 << 6,
	/// <summary>
	/// Codec is experimental and is thus avoided in favor of non experimental encoders.
	/// </summary>
	Experimental = 1 << 9,
	/// <summary>
	/// Codec should fill in channel configuration and samplerate instead of container.
	/// </summary>
	ChannelConfiguration = 1 << 10,
	/// <summary>
	/// Codec supports frame-level multithreading.
	/// </summary>
	FrameThreads = 1 << 12,
	/// <summary>
	/// Codec supports slice-based (or partition-based) multithreading.
	/// </summary>
	SliceThreads = 1 << 13,
	/// <summary>
	/// Codec supports changed parameters at any point.
	/// </summary>
	ParameterChange = 1 << 14,
	/// <summary>
	/// Codec supports multithreading through a method other than slice- or frame-level multithreading.
	/// Typically this marks wrappers around multithreading-capable external libraries.
	/// </summary>
	OtherThreads = 1 << 15,
	/// <summary>
	/// Audio encoder supports receiving a different number of samples in each call.
	/// </summary>
	VariableFrameSize = 1 << 16,
	/// <summary>
	/// Decoder is not a preferred choice for probing.
	/// This indicates that the decoder is not a good choice for probing.
	/// It could for example be an expensive to spin up hardware decoder,
	/// or it could simply not provide a lot of useful information about
	/// the stream.
	/// A decoder marked with this flag should only be used as last resort
	/// choice for probing.
	/// </summary>
	AvoidProbing = 1 << 17,
	/// <summary>
	/// Codec is backed by a hardware implementation. Typically used to
	/// identify a non-hwaccel hardware decoder. For information about hwaccels, use
	/// avcodec_get_hw_config() instead.
	/// </summary>
	Hardware = 1 << 18,
	/// <summary>
	/// Codec is potentially backed by a hardware implementation, but not
	/// necessarily. This is used instead of AV_CODEC_CAP_HARDWARE, if the
	/// implementation provides some sort of internal fallback.
	/// </summary>
	Hybrid = 1 << 19,
	/// <summary>
	/// This encoder can reorder user opaque values from input AVFrames and
	/// return them with corresponding output packets.
	/// </summary>
	EncoderReorderedOpaque = 1 << 20,
	/// <summary>
	/// This encoder can be flushed using avcodec_flush_buffers(). If this flag is
	/// not set, the encoder must be closed and reopened to ensure that no frames
	/// remain pending.
	/// </summary>
	EncoderFlush = 1 << 21,
	/// <summary>
	/// The encoder is able to output reconstructed frame data, i.e. raw frames that
	/// would be produced by decoding the encoded bitstream.
	/// 
	/// Reconstructed frame output is enabled by the AV_CODEC_FLAG_RECON_FRAME flag.
	/// </summary>
	EncoderReconstructionFrame = 1 << 22,
}
