using System.Runtime.CompilerServices;
using Norderio.Ffmpeg.native.avutil;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.native.avformat;
using Norderio.Ffmpeg.native.avfilter;

namespace Norderio.Ffmpeg.native.avformat;

/// <summary>
/// Native layout of FFmpeg 8.1 <c>AVIOContext</c>: the fields and their order follow the header exactly.
/// </summary>
internal unsafe partial struct AVIOContext
{
    public AVClass* av_class;

    [NativeTypeName("unsigned char *")]
    public byte* buffer;

    public int buffer_size;

    /// <summary>
    /// When reading, unread bytes lie between buf_ptr and buf_end, with buffer &lt;= buf_ptr &lt;=
    /// buf_end &lt;= buffer + buffer_size.
    /// </summary>
    [NativeTypeName("unsigned char *")]
    public byte* buf_ptr;

    [NativeTypeName("unsigned char *")]
    public byte* buf_end;

    public void* opaque;

    [NativeTypeName("int (*)(void *, uint8_t *, int)")]
    public delegate* unmanaged[Cdecl]<void*, byte*, int, int> read_packet;

    [NativeTypeName("int (*)(void *, const uint8_t *, int)")]
    public delegate* unmanaged[Cdecl]<void*, byte*, int, int> write_packet;

    /// <summary>
    /// A null seek makes the stream unseekable; whence may carry AVSEEK_SIZE to ask for the total
    /// size.
    /// </summary>
    [NativeTypeName("int64_t (*)(void *, int64_t, int)")]
    public delegate* unmanaged[Cdecl]<void*, long, int, long> seek;

    /// <summary>
    /// When reading, pos is the file offset just past buf_end: pos 8192, 4096 bytes buffered and
    /// buf_ptr 10 bytes into buffer give position 4106.
    /// </summary>
    [NativeTypeName("int64_t")]
    public long pos;

    public int eof_reached;

    public int error;

    public int write_flag;

    public int max_packet_size;

    public int min_packet_size;

    [NativeTypeName("unsigned long")]
    public ulong checksum;

    [NativeTypeName("unsigned char *")]
    public byte* checksum_ptr;

    [NativeTypeName("unsigned long (*)(unsigned long, const uint8_t *, unsigned int)")]
    public delegate* unmanaged[Cdecl]<ulong, byte*, uint, ulong> update_checksum;

    [NativeTypeName("int (*)(void *, int)")]
    public delegate* unmanaged[Cdecl]<void*, int, int> read_pause;

    [NativeTypeName("int64_t (*)(void *, int, int64_t, int)")]
    public delegate* unmanaged[Cdecl]<void*, int, long, int, long> read_seek;

    public int seekable;

    public int direct;

    [NativeTypeName("const char *")]
    public sbyte* protocol_whitelist;

    [NativeTypeName("const char *")]
    public sbyte* protocol_blacklist;

    [NativeTypeName("int (*)(void *, const uint8_t *, int, enum AVIODataMarkerType, int64_t)")]
    public delegate* unmanaged[Cdecl]<void*, byte*, int, AVIODataMarkerType, long, int> write_data_type;

    public int ignore_boundary_point;

    [NativeTypeName("unsigned char *")]
    public byte* buf_ptr_max;

    [NativeTypeName("int64_t")]
    public long bytes_read;

    [NativeTypeName("int64_t")]
    public long bytes_written;
}
