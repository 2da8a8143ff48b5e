/*
 * Wraps a native channel layout as an immutable value. Layouts can be built from a channel count
 * and mask, compared through the native compare function, and described as text. Each description
 * is cached in a shared dictionary keyed by layout.
 */
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.Util;

public readonly unsafe partial struct ChannelLayout : IEquatable<ChannelLayout>
{
   internal AVChannelLayout Native { get; init; }

   internal ChannelLayout(AVChannelLayout reference)
   {
      Native = reference;
   }

   /// <summary>
   /// A layout in native order: the mask names the channels.
   /// </summary>
   public ChannelLayout(int channels, ChannelMask mask)
   {
      // Starting from default zeroes every other field; the mask lives in the union and is read as
      // a mask only for native order.
      AVChannelLayout native = default;
      native.order = AVChannelOrder.AV_CHANNEL_ORDER_NATIVE;
      native.nb_channels = channels;
      native.u.mask = (ulong) mask;
      Native = native;
   }

   public static ChannelLayout Mono { get => new(1, ChannelMask.Mono); }

   public static ChannelLayout Stereo { get => new(2, ChannelMask.Stereo); }

   public int Channels { get => Native.nb_channels; }

   public ChannelOrder Order { get => (ChannelOrder) Native.order; }

   public ChannelMask Mask { get => (ChannelMask) Native.u.mask; }

   public override string ToString()
   {
      // Each distinct layout is described once and the text is reused; an unspecified order gives
      // "unspec" without a native call.
      return LayoutDescriptions.GetOrAdd(this, (layout) =>
      {
         if (layout is { Order: ChannelOrder.Unspecified })
         {
            return "unspec";
         }

         var native = (AVChannelLayout) layout;
         // The native describe call writes into a 128-byte stack buffer; if no string can be read
         // back, "unspec" is returned.
         var buffer = stackalloc sbyte[128];
         _ = C.av_channel_layout_describe(&native, buffer, 128);

         return Marshal.PtrToStringUTF8((nint) buffer) ?? "unspec";
      });
   }

   public bool Equals(ChannelLayout layout)
   {
      // The pattern variables copy both structs into locals so their addresses can be passed;
      // compare returns 0 for equal layouts.
      return Native is var left && layout.Native is var right && C.av_channel_layout_compare(&left, &right) == 0;
   }

   private bool PrintMembers(StringBuilder builder)
   {
      builder.Append("channels = ");
      builder.Append(Channels);
      builder.Append(", order = ");
      builder.Append(Order);
      builder.Append(", mask = ");
      builder.Append(Mask);
      return true;
   }

   public static bool operator ==(ChannelLayout left, ChannelLayout right) => left.Equals(right);

   public static bool operator !=(ChannelLayout left, ChannelLayout right) => !left.Equals(right);

   private static ConcurrentDictionary<ChannelLayout, string> LayoutDescriptions { get; } = new();

   public override bool Equals(object? obj) => obj is ChannelLayout other && Equals(other);
}
