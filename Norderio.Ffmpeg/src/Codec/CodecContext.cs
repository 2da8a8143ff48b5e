/*
 * Wraps an FFmpeg AVCodecContext in a disposable record that owns one native allocation and
 * exposes its fields as checked properties. The static Decoder and Encoder factories find a codec
 * from a stream's parameters, allocate the context, copy the stream's settings in, then open it; a
 * failed open gives null and frees the context. Once opened, data moves through the send/receive
 * pairs: SendPacket then ReceiveFrame for decoding, SendFrame then ReceivePacket for encoding.
 * After Dispose, nearly every member throws ObjectDisposedException, and the native memory is
 * freed at most once.
 */
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Norderio.Ffmpeg.Collections;
using Norderio.Ffmpeg.Extensions;
using Norderio.Ffmpeg.Format;
using Norderio.Ffmpeg.Util;
using Microsoft.Extensions.Logging;
using static Norderio.Ffmpeg.native.avcodec.C;

namespace Norderio.Ffmpeg.Codec;

public sealed partial record CodecContext : IDisposable
{
	/// <summary>
	/// Sets up threading before anything opens the codec. Frame threading wins when the codec
	/// supports both kinds, slice threading is next, and with neither the context runs on one
	/// thread.
	/// </summary>
	public unsafe CodecContext(Codec codec = default)
	{
		// Allocates the native context for the given codec and keeps its address; every later
		// property access reads through this pointer.
		Pointer = (nint)avcodec_alloc_context3(codec.Native);
		Codec = codec;
		var pointer = Native; 

		// Asks the codec for bit-exact output so that the same input gives the same bytes across
		// runs.
		pointer->flags |= AV_CODEC_FLAG_BITEXACT;

		// A thread count of zero lets FFmpeg choose the number of threads itself; the else branch
		// below overrides it to 1.
		pointer->thread_count = 0;

		if (codec.Capabilities.HasFlag(CodecCapabilities.FrameThreads))
		{
			pointer->thread_type = FF_THREAD_FRAME;
		}
		else if (codec.Capabilities.HasFlag(CodecCapabilities.SliceThreads))
		{
			pointer->thread_type = FF_THREAD_SLICE;
		}
		else
		{
			pointer->thread_count = 1;
		}
	}

	/// <summary>
	/// The finalizer frees the native context when Dispose was never called.
	/// </summary>
	~CodecContext()
	{
		Dispose(false);
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Both the finalizer and Dispose come here and take the same path, so the flag value is not
	/// used. The disposed flag makes a second call a no-op.
	/// </summary>
	private unsafe void Dispose(bool _)
	{
		if (!disposed)
		{
			var pointer = Native;

			if ((nint)pointer != 0)
			{
				// avcodec_free_context clears only this local copy, not Pointer. The disposed flag
				// is what stops a second free.
				avcodec_free_context(&pointer);
			}
		}

		disposed = true;
	}

	/// <summary>
	/// Set once by Dispose and never cleared; the property accessors check it before touching
	/// native memory.
	/// </summary>
	bool disposed;

	const int AV_CODEC_FLAG_BITEXACT = 1 << 23;
	const int AV_CODEC_FLAG_GLOBAL_HEADER = 1 << 22;
	const int FF_THREAD_FRAME = 1;
	const int FF_THREAD_SLICE = 2;
	/// <summary>
	/// Lets the encoder accept unofficial extensions; Encoder sets it for every encoder it creates.
	/// </summary>
	const int FF_COMPLIANCE_UNOFFICIAL = -1;
	/// <summary>
	/// Negative errno EINVAL, the same kind of code the native send calls return, so callers can
	/// test all send results the same way.
	/// </summary>
	const int AVERROR_EINVAL = -22;

	/// <summary>
	/// Address of the native context, fixed at construction; Native casts it to the typed struct
	/// pointer.
	/// </summary>
	nint Pointer
	{
		get;
	}

	internal unsafe native.avcodec.AVCodecContext* Native
	{
		get => (native.avcodec.AVCodecContext*)Pointer;
	}

	public unsafe long BitRate
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->bit_rate;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->bit_rate = value;
		}
	}

	public unsafe ChannelLayout ChannelLayout
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (ChannelLayout)Native->ch_layout;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->ch_layout = value.Native;
		}
	}

	public unsafe ColorRange ColorRange
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (ColorRange)Native->color_range;
		}
	}

	public unsafe CodecId CodecId
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (CodecId)Native->codec_id;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->codec_id = (native.avcodec.AVCodecID)value;
		}
	}

	public unsafe string? CodecName
	{
		get
		{
			// Looks the name up from CodecId alone, so it works before the codec is opened. A null
			// native pointer becomes an empty string, so this never actually returns null.
			var result = Marshal.PtrToStringUTF8((nint)avcodec_get_name((native.avcodec.AVCodecID)CodecId));

			result ??= string.Empty;

			return result;
		}
	}

	public unsafe string? CodecProfile
	{
		get
		{
			// avcodec_profile_name gives null when the profile is not known for this codec id;
			// that also comes back as an empty string.
			var result = Marshal.PtrToStringUTF8((nint)avcodec_profile_name((native.avcodec.AVCodecID)CodecId, Native->profile));

			result ??= string.Empty;

			return result;
		}
	}

	public unsafe uint CodecTag
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->codec_tag;
		}
	}

	public unsafe MediaType CodecType
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (MediaType)Native->codec_type;
		}
	}

	public string CodecTypeName
    {
		get => CodecType.GetName();
    }

	/// <summary>
	/// Stored as a bit in the native flags field through the Flags reference. Decoder turns it on
	/// so that the per-packet data set in SendPacket reaches the decoded frames.
	/// </summary>
	public bool CopyOpaque
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Flags.HasFlag(CodecContextOptions.CopyOpaque);
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			if (value)
			{
				Flags |= CodecContextOptions.CopyOpaque; 
			}
			else
			{
				Flags &= ~CodecContextOptions.CopyOpaque; 
			}
		}
	}

	public unsafe FieldOrder FieldOrder
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (FieldOrder)Native->field_order;
		}
	}

	/// <summary>
	/// This returns a reference that aliases the native flags field, so writes through it change
	/// the context directly. It has no disposed check.
	/// </summary>
	/// <summary>
	/// The AV_CODEC_FLAG2_* bits.
	/// </summary>
	public unsafe int Flags2
	{
		get => Native->flags2;
		set => Native->flags2 = value;
	}

	public unsafe ref CodecContextOptions Flags
	{
		get
		{
			// Reinterprets the native int in place as the enum. No value is copied, so a compound
			// assignment such as Flags |= x writes straight into the context.
			return ref Unsafe.As<int, CodecContextOptions>(ref Native->flags);
		}
	}

	public unsafe int FrameSize
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->frame_size;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->frame_size = value;
		}
	}

	public unsafe int GopSize
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->gop_size;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->gop_size = value;
		}
	}

	public unsafe bool HasBFrames
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			// The native field is a count, not a flag; any nonzero value, such as 2, reports true.
			return Native->has_b_frames != 0;
		}
	}

	public unsafe int Height
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->height;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->height = value;
		}
	}

	public unsafe Rational PacketTimeBase
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (Rational)Native->pkt_timebase;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->pkt_timebase = (native.avutil.AVRational)value;
		}
	}

	public unsafe PixelFormat PixelFormat
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (PixelFormat)Native->pix_fmt;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->pix_fmt = (native.avutil.AVPixelFormat)value;
		}
	}

	public unsafe float QCompress
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->qcompress;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->qcompress = value;
		}
	}

	public unsafe int QMin
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->qmin;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->qmin = value;
		}
	}

	public unsafe int QMax
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->qmax;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->qmax = value;
		}
	}

	public unsafe long RCMaxRate
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->rc_max_rate;
		}
	}

	public unsafe int ReferenceFrameCount
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->refs;
		}
	}

	public unsafe Rational SampleAspectRatio
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (Rational)Native->sample_aspect_ratio;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->sample_aspect_ratio = (native.avutil.AVRational)value;
		}
	}

	public unsafe SampleFormat SampleFormat
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (SampleFormat)Native->sample_fmt;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->sample_fmt = (native.avutil.AVSampleFormat)value;
		}
	}

	public unsafe int SampleRate
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->sample_rate;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->sample_rate = value;
		}
	}

	public unsafe Rational TimeBase
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return (Rational)Native->time_base;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->time_base = (native.avutil.AVRational)value;
		}
	}

	public unsafe int Width
	{
		get
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			return Native->width;
		}
		set
		{
			ObjectDisposedException.ThrowIf(disposed, this);

			Native->width = value;
		}
	}

	public unsafe Frame ReceiveFrame(out int error)
	{
		// A new frame is created on every call and returned even when error is negative. The
		// caller checks error to decide whether the frame holds data.
		var frame = new Frame();

		ObjectDisposedException.ThrowIf(disposed, this);

		error = avcodec_receive_frame(Native, frame.Native);

		return frame;
	}

	/// <summary>
	/// Mirrors ReceiveFrame for the encoder side: a fresh packet each call, with the native result
	/// passed back through error.
	/// </summary>
	public unsafe Packet ReceivePacket(out int error)
	{
		var packet = new Packet();

		ObjectDisposedException.ThrowIf(disposed, this);

		error = avcodec_receive_packet(Native, packet.Native);

		return packet;
	}

	public unsafe int SendPacket(in Packet packet)
	{
		ObjectDisposedException.ThrowIf(disposed, this);

		// A default packet is refused with EINVAL before any native call is made.
		if (packet == default)
		{
			return AVERROR_EINVAL;
		}
		// Records the packet's position and data length in its opaque slot. With CopyOpaque set,
		// FFmpeg carries this slot over to the frames decoded from the packet.
		packet.Opaque = new Packet.PacketInfo(packet.Position, packet.Data.Length);

		return avcodec_send_packet(Native, packet.Native);
	}

	/// <summary>
	/// The frame goes to the encoder unchanged; the native result code comes back as is.
	/// </summary>
	public unsafe int SendFrame(in Frame frame)
	{
		ObjectDisposedException.ThrowIf(disposed, this);

		return avcodec_send_frame(Native, frame.Native);
	}

	/// <summary>
	/// Drops the frames and packets the codec has buffered, for example after a seek, without
	/// closing the context.
	/// </summary>
	public unsafe void FlushBuffers()
	{
		ObjectDisposedException.ThrowIf(disposed, this);

		avcodec_flush_buffers(Native);
	}

	/// <summary>
	/// Returns null, with no log, when the stream has no codec id; when no decoder exists it logs
	/// an error. An exception from copying the parameters still goes through the finally, so the
	/// context is disposed before the exception propagates.
	/// </summary>
	public static unsafe CodecContext? Decoder(MediaStream stream, ILogger? logger = null)
	{
		var parameters = stream.CodecParameters;
        var id = parameters.CodecId;

		Codec codec;

		if (id == default)
		{
			return null;
		}

		codec = Codec.Decoder(id);

		if (codec == default)
		{
			logger?.LogError("No decoder was found for codec {CodecId}.", id);
			return null;
		}

		// CopyOpaque is set before open so that the opaque data from SendPacket follows the
		// packets into the frames.
		var context = new CodecContext(codec) { CopyOpaque = true };

		try
		{
            ApplyStreamParameters(stream.Native, context.Native);

            int error;

            // No options dictionary is passed; the decoder opens with the settings copied from the
            // stream.
            if ((error = avcodec_open2(context.Native, codec.Native, default)) is < 0)
			{
				logger?.LogWarning(Messages.DecoderOpenFailed, error, error.GetErrorMessage());
				return null;
			}

			// Hands ownership to the caller. Clearing the local keeps the finally block from
			// disposing the context that is being returned.
			var result = context;
			context = default;

			return result;
		}
		finally
		{
			context?.Dispose();
		}
	}

	/// <summary>
	/// Fills the decoder context from the stream's parameters. Packets and frames keep the
	/// stream's time base, which the context's TimeBase then reports.
	/// </summary>
	private static unsafe void ApplyStreamParameters(native.avformat.AVStream* stream, native.avcodec.AVCodecContext* context)
	{
		// Throws if the copy fails. The packet and context time bases are then both set to the
		// stream's, overriding whatever the copy left there.
		avcodec_parameters_to_context(context, stream->codecpar).ThrowExceptionIfError();
		context->pkt_timebase = stream->time_base;
		context->time_base = stream->time_base;
	}

	/// <summary>
	/// What is still unset after the caller's settings gets the first value the codec supports:
	/// the pixel format of a video encoder; the sample format, rate and channel layout of an audio
	/// one.
	/// </summary>
	public unsafe void InitializeDefaults(Codec codec)
	{
		ObjectDisposedException.ThrowIf(disposed, this);
		var pointer = Native;

		// A pixel format is chosen only for video and only when none was set. It stays NONE when
		// the codec lists no formats.
		if (pointer->codec_type == native.avutil.AVMediaType.AVMEDIA_TYPE_VIDEO && pointer->pix_fmt == native.avutil.AVPixelFormat.AV_PIX_FMT_NONE
		    && SupportedConfig<native.avutil.AVPixelFormat>(codec, native.avcodec.AVCodecConfig.AV_CODEC_CONFIG_PIX_FORMAT) is { } pixelFormat)
			pointer->pix_fmt = pixelFormat;

		// Everything below applies only to audio contexts; video returns here.
		if (pointer->codec_type != native.avutil.AVMediaType.AVMEDIA_TYPE_AUDIO)
			return;

		if (pointer->sample_fmt == native.avutil.AVSampleFormat.AV_SAMPLE_FMT_NONE
		    && SupportedConfig<native.avutil.AVSampleFormat>(codec, native.avcodec.AVCodecConfig.AV_CODEC_CONFIG_SAMPLE_FORMAT) is { } sampleFormat)
			pointer->sample_fmt = sampleFormat;

		// Example: an audio encoder with no sample rate and no listed rates gets 44100; one that
		// lists rates gets the first of them.
		if (pointer->sample_rate == 0)
			pointer->sample_rate = SupportedConfig<int>(codec, native.avcodec.AVCodecConfig.AV_CODEC_CONFIG_SAMPLE_RATE) ?? 44100;

		// A layout with zero channels is replaced by the default layout for one channel.
		if (pointer->ch_layout.nb_channels == 0)
			native.avutil.C.av_channel_layout_default(&pointer->ch_layout, 1);
	}

	/// <summary>
	/// The first entry of the codec's list for the given configuration, or null when the codec
	/// accepts any value.
	/// </summary>
	private unsafe T? SupportedConfig<T>(Codec codec, native.avcodec.AVCodecConfig config) where T : unmanaged
	{
		void* configs = null;
		int count = 0;

		// Any of three cases gives null: a failed call, a null list (which FFmpeg uses to mean no
		// restriction), or an empty list.
		if (avcodec_get_supported_config(Native, codec.Native, config, 0, &configs, &count) < 0 || configs == null || count == 0)
			return null;

		// Reads only the first entry, reinterpreted as T; the caller must pass a T that matches
		// the native element type for this config.
		return *(T*)configs;
	}

	/// <summary>
	/// Follows the same pattern as Decoder, plus encoder settings made before open: compliance,
	/// frame durations, time base, defaults, global header and caller options. The steps are
	/// ordered so that InitializeDefaults sees the values copied from the stream and fills in only
	/// what is still unset.
	/// </summary>
	public static unsafe CodecContext? Encoder(MediaStream stream, ILogger? logger = null, FormatFlags flags = default, params KeyValuePair<string, string>[] options)
	{
		var parameters = stream.CodecParameters;
		var id = parameters.CodecId;

		Codec codec;

		if (id == default)
		{
			return null;
		}

		codec = Codec.Encoder(id);

		if (codec == default)
		{
			logger?.LogError("No encoder was found for codec {CodecId}.", id);
			return null;
		}

		var context = new CodecContext(codec);

		try
		{
			var pointer = context.Native;

			//Some formats require this.
			pointer->strict_std_compliance = FF_COMPLIANCE_UNOFFICIAL;
			// The frames' durations are valid, so the encoder hands them on to its packets; without
			// this it drops them and a muxer such as mp4 loses the last frame.
			context.Flags |= CodecContextOptions.FrameDuration;

			// Copies the stream's codec parameters in first; the time base and defaults below
			// build on what this leaves.
			avcodec_parameters_to_context(context.Native, stream.CodecParameters.Native);

			// A time base with a zero numerator or denominator is unusable. For example, 0/1
			// becomes 1/120000, while 1/90000 is kept as is.
			context.TimeBase = stream.TimeBase is { Num: 0 } or { Den: 0 } ? new() { Num = 1, Den = 120_000 } : stream.TimeBase;

			context.InitializeDefaults(codec);


			// The global header bit is set only when the caller's format flags ask for it.
			if (flags.HasFlag(FormatFlags.GlobalHeader))
			{
				pointer->flags |= AV_CODEC_FLAG_GLOBAL_HEADER;
			}


			// Caller options are copied, in order, into a native dictionary that is passed to
			// avcodec_open2; a null options array is treated as empty.
			Dictionary dict = new();

			var entries = options ?? [];

			for (int i = 0; i < entries.Length; i++)
			{
				var item = entries[i];

				dict.Add(item);
			}

			try
			{

				int error;

				// Opens the encoder with the dictionary; the result is then handled as in Decoder.
				if ((error = avcodec_open2(context.Native, codec.Native, dict.Native)) is < 0)
				{
					logger?.LogWarning(Messages.EncoderOpenFailed, error, error.GetErrorMessage());
					return null;
				}

				var result = context;
				context = default;

				return result;
			}
			finally
			{
				// The dictionary is freed whether the open succeeds, fails or throws; the context
				// needs it only during open.
				dict.Dispose();
			}
		}
		finally
		{
			// Frees the context on every path except the one where it was handed to the caller.
			context?.Dispose();
		}
	}

	/// <summary>
	/// Copies the settings through a temporary parameters object, which is freed in the finally
	/// block even if a copy throws.
	/// </summary>
	public unsafe void CopyTo(CodecContext destination)
	{
		ObjectDisposedException.ThrowIf(disposed, this);

		var parameters = avcodec_parameters_alloc();

		try
		{
			avcodec_parameters_from_context(parameters, Native);
			avcodec_parameters_to_context(destination.Native, parameters);
		}
		finally
		{
			avcodec_parameters_free(&parameters);
		}
	}

	/// <summary>
	/// Writes this context's settings into the caller's parameters object, which the caller keeps
	/// owning.
	/// </summary>
	public unsafe void CopyTo(CodecParameters parameters)
	{
		ObjectDisposedException.ThrowIf(disposed, this);

		avcodec_parameters_from_context(parameters.Native, Native);
	}

	/// <summary>
	/// Replaces the record's generated member printer, so ToString lists these values in this fixed
	/// order. Every disposed-checked getter is called, so ToString on a disposed context throws at
	/// BitRate.
	/// </summary>
	private bool PrintMembers(StringBuilder builder)
	{
		// Throws InsufficientExecutionStackException before the stack runs out when ToString calls
		// nest deeply.
		RuntimeHelpers.EnsureSufficientExecutionStack();

		builder.Append(nameof(BitRate));
		builder.Append(" = ");
		builder.Append(BitRate);
		builder.Append(", ");

		builder.Append(nameof(ChannelLayout));
		builder.Append(" = ");
		builder.Append(ChannelLayout);
		builder.Append(", ");

		builder.Append(nameof(ColorRange));
		builder.Append(" = ");
		builder.Append(ColorRange);
		builder.Append(", ");

		builder.Append(nameof(CodecId));
		builder.Append(" = ");
		builder.Append(CodecId);
		builder.Append(", ");

		builder.Append(nameof(CodecName));
		builder.Append(" = ");
		builder.Append(CodecName);
		builder.Append(", ");

		builder.Append(nameof(CodecProfile));
		builder.Append(" = ");
		builder.Append(CodecProfile);
		builder.Append(", ");

		builder.Append(nameof(CodecTag));
		builder.Append(" = ");
		builder.Append(CodecTag);
		builder.Append(", ");

		builder.Append(nameof(CodecType));
		builder.Append(" = ");
		builder.Append(CodecType);
		builder.Append(", ");

		builder.Append(nameof(CodecTypeName));
		builder.Append(" = ");
		builder.Append(CodecTypeName);
		builder.Append(", ");

		builder.Append(nameof(CopyOpaque));
		builder.Append(" = ");
		builder.Append(CopyOpaque);
		builder.Append(", ");

		builder.Append(nameof(FieldOrder));
		builder.Append(" = ");
		builder.Append(FieldOrder);
		builder.Append(", ");

		builder.Append(nameof(Flags));
		builder.Append(" = ");
		builder.Append(Flags);
		builder.Append(", ");

		builder.Append(nameof(Flags2));
		builder.Append(" = ");
		builder.Append(Flags2);
		builder.Append(", ");

		builder.Append(nameof(FrameSize));
		builder.Append(" = ");
		builder.Append(FrameSize);
		builder.Append(", ");

		builder.Append(nameof(GopSize));
		builder.Append(" = ");
		builder.Append(GopSize);
		builder.Append(", ");

		builder.Append(nameof(HasBFrames));
		builder.Append(" = ");
		builder.Append(HasBFrames);
		builder.Append(", ");

		builder.Append(nameof(Height));
		builder.Append(" = ");
		builder.Append(Height);
		builder.Append(", ");

		builder.Append(nameof(PacketTimeBase));
		builder.Append(" = ");
		builder.Append(PacketTimeBase);
		builder.Append(", ");

		builder.Append(nameof(PixelFormat));
		builder.Append(" = ");
		builder.Append(PixelFormat);
		builder.Append(", ");

		builder.Append(nameof(QCompress));
		builder.Append(" = ");
		builder.Append(QCompress);
		builder.Append(", ");

		builder.Append(nameof(QMin));
		builder.Append(" = ");
		builder.Append(QMin);
		builder.Append(", ");

		builder.Append(nameof(QMax));
		builder.Append(" = ");
		builder.Append(QMax);
		builder.Append(", ");

		builder.Append(nameof(RCMaxRate));
		builder.Append(" = ");
		builder.Append(RCMaxRate);
		builder.Append(", ");

		builder.Append(nameof(ReferenceFrameCount));
		builder.Append(" = ");
		builder.Append(ReferenceFrameCount);
		builder.Append(", ");

		builder.Append(nameof(SampleAspectRatio));
		builder.Append(" = ");
		builder.Append(SampleAspectRatio);
		builder.Append(", ");

		builder.Append(nameof(SampleFormat));
		builder.Append(" = ");
		builder.Append(SampleFormat);
		builder.Append(", ");

		builder.Append(nameof(SampleRate));
		builder.Append(" = ");
		builder.Append(SampleRate);
		builder.Append(", ");

		builder.Append(nameof(TimeBase));
		builder.Append(" = ");
		builder.Append(TimeBase);
		builder.Append(", ");

		builder.Append(nameof(Width));
		builder.Append(" = ");
		builder.Append(Width);

		// True tells the record's ToString that members were written, so it closes the braces with
		// a space before them.
		return true;
	}

	/// <summary>
	/// The codec given to the constructor. InitializeDefaults takes its codec as a parameter rather
	/// than reading this.
	/// </summary>
	Codec Codec
    {
		get;
	}
}
