using System.Runtime.InteropServices;
using Norderio.Ffmpeg.Util;


namespace Norderio.Ffmpeg.native.avutil;

/// <summary>
/// <para>An <see cref="AVChannelLayout"/> holds information about the channel layout of
/// audio data. It is designed for storing the layouts provided by
/// containers or codecs, as opposed to arbitrary layouts created by the
/// user. Audio sinks such as encoders or output devices also frequently
/// have a predefined set of supported channel layouts and are unable to
/// produce meaningful output if presented with an unsupported one.</para>
/// <para>In light of the above,</para>
/// <para>- <strong>never</strong> put a country- or situation-specific layout, such as "Hexadecagonal", in
/// an <see cref="AVChannelLayout"/>. Those do not make sense for a container or codec to
/// store, since it is not clear for them what to do with such layout.
/// For the same reason, an <see cref="AVChannelLayout"/> <strong>must never</strong> contain<br/>
/// unknown layouts, i.e. those with
/// <c><see cref="AVChannelLayout"/>.<see cref="AVChannelLayout.order"/> == <see cref="AVChannelOrder.AV_CHANNEL_ORDER_UNSPEC"/></c>.</para>
/// <para>- for decoding, the demuxer/decoder should set all the values it can. At
/// minimum, that means <see cref="AVChannelLayout.order"/> must be set to a value other than
/// <see cref="AVChannelOrder.AV_CHANNEL_ORDER_UNSPEC"/>, and <see cref="AVChannelLayout.nb_channels"/> must be set correctly.
/// Additional fields <em>must</em> be set to as much precision as possible. E.g.
/// if there is an unambiguous reported (not guessed) channel count and
/// Ambisonic order, that <em>must</em> all be stored in the respective fields.</para>
/// <para>- for encoding, the values set by the user have to be checked against
/// what	 the encoder supports. There are two main ways that the
/// value can be deemed supported:</para>
/// <para> a. Evaluating the native layout. The format MUST explicitly
/// 		signal that it uses native layouts for a particular <see cref="AVMediaType.AVMEDIA_TYPE_AUDIO"/>
/// 		stream. Two conditions have to be satisfied:</para>
/// <para> i. The exact layout is be found in the list of supported
/// 		layouts (<see cref="CodecContext.OutputChannelLayouts"/>).</para>
/// <para> ii. The channel count matches. If requested layout has more
/// 		channels than codec supports the encoder may try to add
/// 		silent padding channels to the user-specified channel
/// 		layout, just like they are appended to a native layout when
/// 		<see cref="CodecContext.OutputChannelCount"/> is greater than <see cref="AVChannelLayout.nb_channels"/>.</para>
/// <para> b. Ignoring the native layout. This is allowed only if one of the
/// 		following conditions is met:</para>
/// <para> i. <see cref="OptionsDictionary"/> contains channel count (<see cref="OptionDictionaryKeys.DictCodecOptChannelsKey"/> option,
/// 		supported by most encoders, or the corresponding
/// 		encoder-specific options).</para>
/// <para> ii. There is a custom channel ordering in the user layout (not
/// 		a standard one, such as
/// 		<see cref="AVChannelOrder.AV_CHANNEL_ORDER_NATIVE"/>). In this case the count must be either
/// 		explicitly set or unambiguously derived from the layout.</para>
/// <para>Not every field in this structure is always part of the API.
/// They might not be allocated on the heap and might not be meaningful
/// to the caller. Those fields are: <see cref="AVChannelLayout._u_e__Union.map"/> (libavcodec doesn't know about
/// them) and <see cref="AVChannelLayout.opaque"/> (libavcodec doesn't use them).</para>
/// @since 59.24.100
/// </summary>
internal struct AVChannelLayout
{
    /// <summary>
    /// The order decides how the union is read and must never be AV_CHANNEL_ORDER_UNSPEC for a
    /// decoded layout.
    /// </summary>
    [NativeTypeName("enum AVChannelOrder")]
#pragma warning disable IDE1006
    public AVChannelOrder order;
#pragma warning restore IDE1006

    /// <summary>
    /// Channel count, which must be set correctly even when the union carries no detail.
    /// </summary>
    public int nb_channels;

    [NativeTypeName("__AnonymousRecord_channel_layout_L336_C5")]
    public _u_e__Union u;

    /// <summary>
    /// Opaque user data that libavcodec does not use.
    /// </summary>
    public unsafe void* opaque;

    [StructLayout(LayoutKind.Explicit)]
    internal struct _u_e__Union
    {
        /// <summary>
        /// The mask and map pointer share offset zero, so only one is meaningful at a time and
        /// order decides which one to read.
        /// </summary>
        [FieldOffset(0)]
        [NativeTypeName("uint64_t")]
        public ulong mask;

        [FieldOffset(0)]
        public unsafe AVChannelCustom* map;
    }

    /// <summary>
    /// Converting from the managed type yields its native value directly.
    /// </summary>
    public static implicit operator AVChannelLayout(ChannelLayout layout) =>
        layout.Native;

    /// <summary>
    /// Converting to the managed type wraps the native value in a new ChannelLayout.
    /// </summary>
    public static implicit operator ChannelLayout(AVChannelLayout layout) =>
        new(layout);
}
