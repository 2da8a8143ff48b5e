/*
 * Wraps a native FFmpeg AVPacket pointer in a readonly struct whose properties read and write the
 * native fields directly. Packets come from av_packet_alloc, may get a buffer from av_malloc, and
 * are released by Dispose. Every copy of the struct shares one native packet, and equality and
 * hashing compare only that pointer. The nested PacketInfo, a position and a size, is stored in
 * the packet's opaque_ref buffer as raw bytes and read back the same way.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.Util;
using static Norderio.Ffmpeg.native.avcodec.C;
using static Norderio.Ffmpeg.native.avutil.C;

namespace Norderio.Ffmpeg.Codec;

public readonly unsafe partial struct Packet : IDisposable, IEquatable<Packet>
{
    /// <summary>
    /// The native packet's address is the struct's only state, so every copy refers to the same
    /// AVPacket.
    /// </summary>
    readonly nint pointer;
    public Packet () : this (av_packet_alloc ()) { }

    public Packet (ulong size) : this ()
    {
        // The requested byte count goes to av_malloc, and the same value is narrowed to int when
        // it is handed to the packet as its size.
        byte* data = (byte*)av_malloc ((nuint)size);
        // av_packet_from_data makes the allocated block the packet's data buffer, so the packet
        // owns that memory from here on.
        av_packet_from_data (Native, data, (int)size);
    }

    /// <summary>
    /// This takes the other packet's pointer rather than copying its data, so disposing either
    /// struct frees the one native packet both wrap.
    /// </summary>
    public Packet (in Packet packet) : this (packet.Native) { }

    internal Packet (AVPacket* packet) => Pointer = (nint)packet;

    /// <summary>
    /// The packet has null data, zero size and a stream index. In FFmpeg, a packet like this sent
    /// to a decoder signals end of input.
    /// </summary>
    public static Packet Empty (int streamIndex)
    {
        AVPacket* packet = av_packet_alloc ();
        packet->data = null;
        packet->size = 0;
        packet->stream_index = streamIndex;
        return new Packet (packet);
    }

    nint Pointer { get => pointer; init => pointer = value; }

    internal AVPacket* Native => (AVPacket*)Pointer;

    /// <summary>
    /// The span points straight into native memory and is valid only while the packet still holds
    /// that data.
    /// </summary>
    public Span<byte> Data => new (Native->data, Native->size);
    public int Size => Native->size;
    public PacketInfo? Opaque
    {
        get => PacketInfo.ToInfo (Native->opaque_ref);
        // A null value is stored as default(PacketInfo), so position and size are both 0. Each set
        // allocates a new buffer through ToBuffer.
        set => Native->opaque_ref = PacketInfo.ToBuffer (value.GetValueOrDefault ());
    }
    internal byte* DataPtr => Native->data;
    public long Duration { get => Native->duration; set => Native->duration = value; }
    /// <summary>
    /// The native int flags field is reinterpreted in place, so writes through the returned ref
    /// change the native packet.
    /// </summary>
    public ref PacketFlags Flags => ref Unsafe.As<int, PacketFlags> (ref Native->flags);
    public long Position { get => Native->pos; set => Native->pos = value; }
    public long Dts { get => Native->dts; set => Native->dts = value; }
    public long Pts { get => Native->pts; set => Native->pts = value; }
    public int StreamIndex { get => Native->stream_index; set => Native->stream_index = value; }

    /// <summary>
    /// av_packet_move_ref moves all data and fields into the new packet and resets this one. This
    /// packet stays allocated but empty and still needs Dispose.
    /// </summary>
    public Packet MoveRef ()
    {
        AVPacket* destination = av_packet_alloc ();
        av_packet_move_ref (destination, Native);

        return new (destination);
    }

    public void Dispose ()
    {
        // av_packet_free releases the packet and sets the local to null, which ends the loop after
        // one pass. A null pointer skips the loop.
        for (AVPacket* packet = Native; packet != (AVPacket*)0; av_packet_free (&packet)) ;
    }

    /// <summary>
    /// Converts pts, dts and duration from the source time base to the destination one.
    /// </summary>
    public void RescaleTS (Rational source, Rational destination)
        => av_packet_rescale_ts (Native, (AVRational)source, (AVRational)destination);

    public override string ToString ()
    {
        StringBuilder builder = new ();

        builder.Append ($"{nameof (Packet)} {{");
        if (PrintMembers (builder))
            builder.Append (' ');
        builder.Append ('}');

        return builder.ToString ();
    }

    public static bool operator != (Packet left, Packet right) => !(left == right);

    public static bool operator == (Packet left, Packet right) => left.Equals (right);

    public override int GetHashCode () => pointer.GetHashCode ();

    public override bool Equals (object? obj) => obj is Packet packet && Equals (packet);

    public bool Equals (Packet other) => pointer == other.pointer;

    private bool PrintMembers (StringBuilder builder)
    {
        builder.Append ($"{nameof (StreamIndex)} = {StreamIndex}, {nameof (Pts)} = {Pts}, {nameof (Dts)} = {Dts}, ");
        builder.Append ($"{nameof (Duration)} = {Duration}, {nameof (Position)} = {Position}, {nameof (Size)} = {Size}, {nameof (Flags)} = {Flags}");
        return true;
    }

    public readonly struct PacketInfo : IEquatable<PacketInfo>
    {
        readonly long position;
        readonly long size;

        public PacketInfo (long Position, long Size)
        {
            position = Position;
            size = Size;
        }

        public long Position { get => position; init => position = value; }
        public long Size { get => size; init => size = value; }

        internal static AVBufferRef* ToBuffer (PacketInfo info)
        {
            // The buffer is exactly the marshalled size of the two longs, 16 bytes, and the
            // struct's bytes are copied into its data.
            AVBufferRef* buffer = av_buffer_alloc ((nuint)Marshal.SizeOf<PacketInfo> ());
            Unsafe.Write (&*buffer->data, info);

            return buffer;
        }

        internal static PacketInfo ToInfo (AVBufferRef* buffer)
        {
            // With no opaque_ref, this returns (0, 0), so the Opaque getter never yields null.
            if (buffer == (AVBufferRef*)0)
                return default;

            return Unsafe.Read<PacketInfo> (&*buffer->data);
        }

        private bool PrintMembers (StringBuilder builder)
        {
            builder.Append ($"{nameof (Position)} = ");
            builder.Append ($"{Position}");
            builder.Append (", ");
            builder.Append ($"{nameof (Size)} = ");
            builder.Append ($"{Size}");
            return true;
        }

        public static bool operator != (PacketInfo left, PacketInfo right) => !(left == right);

        public static bool operator == (PacketInfo left, PacketInfo right) => left.Equals (right);

        /// <summary>
        /// Mixes both fields with a multiplier. For example, Position 0 and Size 5 hash as 0 *
        /// -1521134295 + 5 = 5.
        /// </summary>
        public override int GetHashCode () => position.GetHashCode () * -1521134295 + size.GetHashCode ();

        public override bool Equals (object? obj) => obj is PacketInfo info && Equals (info);

        public bool Equals (PacketInfo other) => position == other.position && size == other.size;

        public void Deconstruct (out long Position, out long Size)
            => (Position, Size) = (this.Position, this.Size);
    }
}
