using System.Runtime.InteropServices;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;
using static Norderio.Ffmpeg.native.avcodec.C;

namespace Norderio.Ffmpeg.Codec;

/// <summary>
/// Provides a wrapper for <c>libavcodec</c> <see cref="AVCodecParameters" />. This class cannot be inherited.
/// </summary>
public readonly unsafe record struct CodecParameters : IDisposable, IEquatable<CodecParameters>
{
    /// <summary>
    /// Creates a new instance of the <see cref="CodecParameters" /> struct.
    /// </summary>
    public CodecParameters()
        : this( avcodec_parameters_alloc() ) { }

    /// <summary>
    /// Creates a new instance of the <see cref="CodecParameters" /> struct with it's properties initialized to a given <see cref="CodecParameters" />.
    /// </summary>
    /// <param name="parameters">
    ///     <see cref="CodecParameters" /> to initialize properties to.
    /// </param>
    public CodecParameters( in CodecParameters parameters )
        : this( parameters.Native ) { }

    /// <summary>
    /// Creates a new instance of the <see cref="CodecParameters" /> struct with it's properties initialized from a given pointer to an ffmpeg <see cref="AVCodecParameters" />.
    /// </summary>
    /// <param name="reference">
    ///     Pointer to an ffmpeg <see cref="AVCodecParameters" /> to initialize properties from.
    /// </param>
    internal CodecParameters( AVCodecParameters* reference ) => Pointer = ( IntPtr )reference;

    /// <summary>
    ///     Pointer to the native instance.
    /// </summary>
    private IntPtr Pointer { get; init; }

    /// <summary>
    ///     Pointer to the native, ffmpeg <see cref="AVCodecParameters" />.
    /// </summary>
    internal AVCodecParameters* Native => ( AVCodecParameters* )Pointer;

    /// <summary>
    /// Gets or sets the bit-rate of the media.
    /// </summary>
    /// <value>
    /// Returns the media bit-rate.
    /// </value>
    public long BitRate
    {
        get => Native->bit_rate;
        // Written straight into the shared native struct, so every copy of this record struct sees
        // the change.
        set => Native->bit_rate = value;
    }

    /// <summary>
    /// Gets the chroma sample location of the pixel format.
    /// </summary>
    /// <value>
    /// Returns the <see cref="ChromaLocation" /> of the pixel format.
    /// </value>
    public ChromaLocation ChromaLocation => ( ChromaLocation )Native->chroma_location;

    /// <summary>
    /// Gets or sets the media codec identifier.
    /// </summary>
    /// <value>
    /// Returns the <see cref="CodecId" /> of the media codec.
    /// </value>
    public CodecId CodecId
    {
        get => ( CodecId )Native->codec_id;
        // Only the identifier is written; nothing here checks it against CodecType or the other
        // fields.
        set => Native->codec_id = ( AVCodecID )value;
    }

    /// <summary>
    /// Gets or sets the media codec type.
    /// </summary>
    /// <value>
    /// Returns the <see cref="MediaType" /> of the media codec.
    /// </value>
    public MediaType CodecType
    {
        get => ( MediaType )Native->codec_type;
        set => Native->codec_type = ( AVMediaType )value;
    }

    /// <summary>
    /// Gets or sets the media container identifier.
    /// </summary>
    /// <value>
    /// Returns the media container identifier.
    /// </value>
    public uint CodecTag
    {
        get => Native->codec_tag;
        set => Native->codec_tag = value;
    }

    /// <summary>
    /// Gets the chromaticity coordinates of the source primaries.
    /// </summary>
    /// <value>
    /// Returns the <see cref="ColorPrimaries" /> of the media.
    /// </value>
    public ColorPrimaries ColorPrimaries => ( ColorPrimaries )Native->color_primaries;

    /// <summary>
    /// Gets the color range.
    /// </summary>
    /// <value>
    /// Returns the <see cref="ColorRange" /> of the media.
    /// </value>
    public ColorRange ColorRange => ( ColorRange )Native->color_range;

    /// <summary>
    /// Gets the YUV colorspace type.
    /// </summary>
    /// <value>
    /// Returns the <see cref="ColorSpace" /> of the media.
    /// </value>
    public ColorSpace ColorSpace => ( ColorSpace )Native->color_space;

    /// <summary>
    /// Gets the color transfer characteristic.
    /// </summary>
    /// <value>
    /// Returns the <see cref="ColorTransferCharacteristic" /> of the media.
    /// </value>
    public ColorTransferCharacteristic ColorTrc => ( ColorTransferCharacteristic )Native->color_trc;

    /// <summary>
    /// Gets or sets the layout of the audio channels.
    /// </summary>
    /// <value>
    /// Returns the <see cref="ChannelLayout" /> of the audio channels.
    /// </value>
    /// <remarks>
    /// Only used for audio.
    /// </remarks>
    public ChannelLayout Layout
    {
        get => ( ChannelLayout )Native->ch_layout;
        // The layout is assigned by value over the existing native field, so whatever that field
        // held before is overwritten without being released.
        set => Native->ch_layout = ( AVChannelLayout )value;
    }

    /// <summary>
    /// Gets the codec level.
    /// </summary>
    /// <value>
    /// Returns the level of the codec.
    /// </value>
    /// <remarks>
    /// Only used for video.
    /// </remarks>
    public int Level => Native->level;

    /// <summary>
    /// Gets or sets the height of the video.
    /// </summary>
    /// <value>
    /// Returns the height of the video.
    /// </value>
    public int Height
    {
        get => Native->height;
        set => Native->height = value;
    }

    /// <summary>
    /// Gets or sets the media format.
    /// </summary>
    /// <value>
    /// Returns the media format of the <see cref="CodecParameters" />.
    /// </value>
    public int Format
    {
        // Holds a pixel format for video and a sample format for audio; which enum applies depends
        // on CodecType.
        get => Native->format;
        set => Native->format = value;
    }

    /// <summary>
    /// Gets or sets the audio sample rate.
    /// </summary>
    /// <value>
    /// Returns the audio sample rate.
    /// </value>
    public int SampleRate
    {
        get => Native->sample_rate;
        set => Native->sample_rate = value;
    }

    /// <summary>
    /// Gets or sets the sample aspect ratio of the video.
    /// </summary>
    /// <value>
    /// Returns the <see cref="Rational" /> representing the sample aspect ratio.
    /// </value>
    /// <remarks>
    /// Only used for video.
    /// </remarks>
    public Rational SampleAspectRatio
    {
        // Converted field by field to and from AVRational; a zero numerator is stored as is.
        get => ( Rational )Native->sample_aspect_ratio;
        set => Native->sample_aspect_ratio = ( AVRational )value;
    }

    /// <summary>
    /// Gets or sets the profile of the codec.
    /// </summary>
    /// <value>
    /// Returns the profile of the codec.
    /// </value>
    /// <remarks>
    /// Only used for video.
    /// </remarks>
    public int Profile
    {
        get => Native->profile;
        set => Native->profile = value;
    }

    /// <summary>
    /// Gets the name of the Codec Profile.
    /// </summary>
    /// <value>
    /// Returns the assigned name of the Codec Profile.
    /// </value>
    public string ProfileName
    {
        get
        {
            // avcodec_profile_name reads CodecId and Profile at call time, so the result follows
            // whichever of the two was set last; an unknown pair gives a null pointer.
            string? name = Marshal.PtrToStringUTF8( ( IntPtr )avcodec_profile_name( ( AVCodecID )CodecId, Profile ) );

            // A profile with no name maps to an empty string rather than null.
            if ( name is null )
            {
                return string.Empty;
            }

            return name;
        }
    }

    /// <summary>
    /// Gets or sets the width and height, in pixels, of the video.
    /// </summary>
    /// <value>
    /// Returns the size of the video.
    /// </value>
    public (int Width, int Height) Size
    {
        // Reads the two native fields separately, so a pair such as (1920, 1080) reflects Width
        // and Height as they stand at the moment of each read.
        get => ( Width, Height );
        set
        {
            ( int width, int height ) = value;

            // Width is written before Height; both go straight to the native struct with no range
            // check, so zero or negative values pass through unchanged.
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Gets the number of delayed video frames.
    /// </summary>
    /// <value>
    /// Returns the number of delayed video frames.
    /// </value>
    public int VideoDelay => Native->video_delay;

    /// <summary>
    /// Gets or sets the width of the video.
    /// </summary>
    /// <value>
    /// Returns the width of the video.
    /// </value>
    public int Width
    {
        get => Native->width;
        set => Native->width = value;
    }

    /// <summary>
    /// Copies settings from this <see cref="CodecParameters" /> to a specified <see cref="CodecParameters" />.
    /// </summary>
    /// <param name="destination">
    ///     <see cref="CodecParameters" /> to copy the settings to.
    /// </param>
    public void CopyTo( CodecParameters destination ) => avcodec_parameters_copy( destination.Native, Native );

    /// <summary>
    /// Copies settings from this <see cref="CodecParameters" /> to a specified <see cref="Codec.CodecContext" />.
    /// </summary>
    /// <param name="codecContext">
    ///     The <see cref="Codec.CodecContext" /> to copy the settings to.
    /// </param>
    public void CopyTo( CodecContext codecContext ) => avcodec_parameters_to_context( codecContext.Native, Native );

    /// <summary>
    /// Reachable only through IDisposable, so a using statement or an explicit cast is needed to
    /// release the native struct; every copy shares the same allocation.
    /// </summary>
    void IDisposable.Dispose()
    {
        var reference = Native;

        // avcodec_parameters_free takes a pointer to the pointer so it can null it, but only the
        // local copy is cleared; Pointer in this struct and in any copy still holds the freed
        // address, so no copy may be used or disposed after this.
        avcodec_parameters_free( &reference );
    }
}
