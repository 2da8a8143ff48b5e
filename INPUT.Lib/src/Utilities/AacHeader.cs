/*
 * Builds and parses the 7-byte ADTS header that precedes a raw AAC frame. Value packs the fields
 * into the low 56 bits of a ulong at fixed bit offsets. The byte[] conversion and the enumerator
 * both emit those bytes most significant first, and TryParse reads the same offsets back. For
 * sample rates in the table and channel counts of 1 to 6 or 8, a written header therefore parses
 * back to the same fields. Length is the payload size, excluding the 7 header bytes.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance.Helpers;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using Decoding = INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using Microsoft.Extensions.Caching.Memory;

namespace INPUT.Lib.Utilities;

public readonly record struct AacHeader : IEnumerable<byte>
{
    /// <summary>
    /// Sampling-frequency index table of the ADTS format; BitsToSampleRate is its inverse, used
    /// when parsing.
    /// </summary>
    private static IReadOnlyDictionary<int, ulong> SampleRateToBits { get; } = new Dictionary<int, ulong>
    {
        [96000] = 0b0000, [88200] = 0b0001, [64000] = 0b0010, [48000] = 0b0011,
        [44100] = 0b0100, [32000] = 0b0101, [24000] = 0b0110, [22050] = 0b0111,
        [16000] = 0b1000, [12000] = 0b1001, [11025] = 0b1010, [8000] = 0b1011,
        [7350] = 0b1100,
    };

    private static IReadOnlyDictionary<ulong, int> BitsToSampleRate { get; } =
        SampleRateToBits.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

    public enum MpegVersionFlag : int
    {
        Mpeg4 = 0,
        Mpeg2 = 1,
    }

    public enum Mpeg4AudioObject : int
    {
        Null = 0,
        AacMain = 1,
        AacLc = 2,
        AacSsr = 3,
        AacLtp = 4,
    }

    /// <summary>
    /// Defaults to 48000 Hz stereo; like the three-argument constructor, it sets MPEG-4 and AAC LC.
    /// </summary>
    public AacHeader(long Length)
        : this(Length, 48000, 2)
    {
    }

    public AacHeader(long Length, int SampleRate, int ChannelCount)
    {
        this.Length = Length;
        this.SampleRate = SampleRate;
        this.ChannelCount = ChannelCount;
        MpegVersion = MpegVersionFlag.Mpeg4;
        Profile = Mpeg4AudioObject.AacLc;
    }

    public long Length { get; init; }
    public int SampleRate { get; init; }
    public int ChannelCount { get; init; }
    public MpegVersionFlag MpegVersion { get; init; }
    public Mpeg4AudioObject Profile { get; init; }

    public void Deconstruct(out long Length, out int SampleRate, out int ChannelCount)
    {
        Length = this.Length;
        SampleRate = this.SampleRate;
        ChannelCount = this.ChannelCount;
    }

    /// <summary>
    /// Looks up the encoded bytes in Decoding.Cache, keyed by the header value, and computes them
    /// only on a miss. Value is written big-endian into 8 bytes, and the first byte, which lies
    /// above the 56 header bits, is dropped.
    /// </summary>
    public static implicit operator byte[](AacHeader header)
    {
        if (!Decoding.Cache.TryGetValue(header, out byte[]? data))
        {
            data = new byte[7];

            Span<byte> span = stackalloc byte[8];
            BinaryPrimitives.WriteUInt64BigEndian(span, header.Value);
            span[1..].CopyTo(data);

            Decoding.Cache.Set(header, data);
        }

        return data is not null
            ? data
            : [];
    }

    /// <summary>
    /// Requires at least 7 bytes, a first byte of 0xFF and a high nibble of 0xF in the second byte,
    /// which together are the 12 sync bits. Returns false when the sampling index is not in the
    /// table.
    /// </summary>
    public static bool TryParse(ReadOnlySpan<byte> data, out AacHeader? header)
    {
        header = null;

        if (data.Length is < 7 || data[0] is not 0xFF || (data[1] & 0xF0) is not 0xF0)
        {
            return false;
        }

        const byte Padding = 0;

        ReadOnlySpan<byte> adts = data[..7];
        int length = 0;
        // A zero byte goes before the 7 header bytes so that an 8-byte big-endian read lands the
        // header in the low 56 bits, at the offsets Value writes.
        byte[] padded = new byte[1 + adts.Length];

        padded[length] = Padding;
        ++length;

        Span<byte> payload = new(padded);

        adts.CopyTo(payload.Slice(length, adts.Length));
        length += adts.Length;

        ReadOnlySpan<byte> view = new(padded);
        ulong data_ = BinaryPrimitives.ReadUInt64BigEndian(view);

        if (!BitsToSampleRate.TryGetValue(
            BitHelper.ExtractRange(data_, 34, 4), out int sampleRate))
        {
            return false;
        }

        ulong channelConfig = BitHelper.ExtractRange(data_, 30, 3);

        // Profile is stored as the object type minus one, so a field value of 1 reads as AacLc
        // (2). Channel configuration 7 means 8 channels. The frame-length field counts the header,
        // so 1007 gives a Length of 1000.
        header = new()
        {
            MpegVersion = (MpegVersionFlag)BitHelper.ExtractRange(data_, 43, 1),
            Profile = (Mpeg4AudioObject)BitHelper.ExtractRange(data_, 38, 2) + 1,
            SampleRate = sampleRate,
            ChannelCount = channelConfig is 7 ? 8 : (int)channelConfig,
            Length = (long)BitHelper.ExtractRange(data_, 13, 13) - 7,
        };

        return true;
    }

    public ulong Value
    {
        get
        {
            // Supplies the constant bits; the SetRange calls below overwrite only the variable
            // fields.
            const ulong Header = 0b11111111_11110001_00000000_00000000_00000000_00011111_11111100;
            ulong bits = Header;

            BitHelper.SetRange(ref bits, 43, 1, (uint)MpegVersion);
            BitHelper.SetRange(ref bits, 38, 2, (uint)(Profile - 1));
            // A rate not in the table is written as index 4 (44100 Hz), so such a header parses
            // back with SampleRate 44100.
            BitHelper.SetRange(ref bits, 34, 4, SampleRateToBits.TryGetValue(SampleRate, out ulong index) ? index : 4u);
            BitHelper.SetRange(ref bits, 30, 3, ChannelConfiguration(ChannelCount));
            // The frame-length field includes the 7 header bytes, so a Length of 1000 is written
            // as 1007.
            BitHelper.SetRange(ref bits, 13, 13, (ulong)Length + 7);

            return bits;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ulong SamplingFrequencyBits(int frequency) =>
        frequency switch
        {
            96000 => 0b0000,
            88200 => 0b0001,
            64000 => 0b0010,
            48000 => 0b0011,
            44100 => 0b0100,
            32000 => 0b0101,
            24000 => 0b0110,
            22050 => 0b0111,
            16000 => 0b1000,
            12000 => 0b1001,
            11025 => 0b1010,
            8000 => 0b1011,
            7350 => 0b1100,
            _ => 0b0100,
        };

    /// <summary>
    /// Channel counts 1 to 6 map to themselves and 8 maps to configuration 7. A count of 7 or more
    /// than 8 throws ArgumentException, and 0 passes through unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ulong ChannelConfiguration(int channelCount) =>
        channelCount switch
        {
            1 or 2 or 3 or 4 or 5 or 6 => (ulong)channelCount,
            7 or > 8 => throw new ArgumentException("AAC requires 1-6 or 8 channels"),
            8 => 0b0111,
            _ => (ulong)channelCount,
        };

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public IEnumerator<byte> GetEnumerator() => new AacHeaderEnumerator(Value);

    private struct AacHeaderEnumerator(ulong Value) : IEnumerator<byte>
    {
        private int _Index = -1;

        /// <summary>
        /// Index 0 extracts bits 48 to 55 and index 6 extracts bits 0 to 7, so bytes come out most
        /// significant first, matching the byte[] conversion.
        /// </summary>
        public readonly byte Current => (byte)BitHelper.ExtractRange(Value, (byte)((6 - _Index) * 8), 8);
        readonly object IEnumerator.Current => Current;
        public readonly void Dispose() { }

        public bool MoveNext() => ++_Index < 7;
        public void Reset() => _Index = -1;
    }
}
