/*
 * Wraps a pointer to an FFmpeg AVCodec descriptor in a read-only value type, and reads its id,
 * media type, name and capability flags from native memory on each access. Instances come from the
 * static lookups by id or name, or from iterating every registered codec. Equality and hashing use
 * the wrapped address alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.native.avcodec;
using Norderio.Ffmpeg.Util;
using AVMediaType = Norderio.Ffmpeg.Util.MediaType;

namespace Norderio.Ffmpeg.Codec;

public readonly partial struct Codec : IEquatable<Codec>
{
    /// <summary>
    /// Never assigned, so it keeps default(CodecCapabilities), with no flags set. Capabilities
    /// returns it for a codec wrapping a null pointer.
    /// </summary>
    private static readonly CodecCapabilities _DefaultCapabilities;
    
    private unsafe Codec(AVCodec* reference)
    {
        // Stored as nint rather than as a typed pointer so the struct can be hashed and compared;
        // Native casts it back.
        Pointer = (nint) reference;
    }

    private nint Pointer { get; init; }

    internal unsafe AVCodec* Native => (AVCodec*) Pointer;

    public unsafe CodecId Id => (CodecId) Native->id;

    public unsafe AVMediaType Type => (AVMediaType) Native->type;

    /// <summary>
    /// A null name pointer becomes an empty string rather than null.
    /// </summary>
    public unsafe string Name =>
        Marshal.PtrToStringUTF8((nint) Native->name) ?? string.Empty;
    
    /// <summary>
    /// A null codec reports the default (no) capabilities.
    /// </summary>
    public unsafe CodecCapabilities Capabilities =>
        Native == null ? _DefaultCapabilities : (CodecCapabilities) Native->capabilities;

    /// <summary>
    /// av_codec_is_decoder returns a nonzero int for decoders, and comparing with 0 turns that into
    /// a bool.
    /// </summary>
    public unsafe bool IsDecoder => C.av_codec_is_decoder(Native) != 0;

    public unsafe bool IsEncoder => C.av_codec_is_encoder(Native) != 0;

    public static unsafe Codec Decoder(CodecId codecId)
    {
        // When FFmpeg has no decoder for the id, the lookup returns null and the resulting Codec
        // wraps a null address.
        return new Codec(C.avcodec_find_decoder((AVCodecID) codecId));
    }

    public static unsafe Codec Encoder(CodecId codecId)
    {
        return new Codec(C.avcodec_find_encoder((AVCodecID) codecId));
    }

    public static unsafe Codec Encoder(string name)
    {
        // An unknown name gives a Codec wrapping a null address, the same as a failed lookup by
        // id.
        return new Codec(C.avcodec_find_encoder_by_name(name));
    }

    public static unsafe IEnumerable<Codec> AllCodecs()
    {
        // av_codec_iterate advances the opaque iterator state and returns null after the last
        // codec. Results are collected eagerly, so the caller gets a finished list rather than a
        // lazy sequence.
        var results = new List<Codec>();
        void* iterator = null;
        AVCodec* codec;
        while ((codec = C.av_codec_iterate(&iterator)) != null)
        {
            results.Add(new Codec(codec));
        }

        return results;
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("Norderio.Ffmpeg.Codec.Codec");
        builder.Append(" { ");
        // PrintMembers always returns true, so a space always comes before the closing brace, e.g.
        // "Norderio.Ffmpeg.Codec.Codec { Id = ..., IsEncoder = True }".
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');

        return builder.ToString();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append("Id = ");
        builder.Append(this.Id.ToString());
        builder.Append(", Type = ");
        builder.Append(this.Type.ToString());
        builder.Append(", Name = ");
        builder.Append(Name);
        builder.Append(", Capabilities = ");
        builder.Append(this.Capabilities.ToString());
        builder.Append(", IsDecoder = ");
        builder.Append(this.IsDecoder.ToString());
        builder.Append(", IsEncoder = ");
        builder.Append(this.IsEncoder.ToString());
        return true;
    }

    public static bool operator !=(Codec left, Codec right)
    {
        return !(left == right);
    }

    public static bool operator ==(Codec left, Codec right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<nint>.Default.GetHashCode(Pointer);
    }

    public override bool Equals(object? obj)
    {
        return obj is Codec other && Equals(other);
    }

    /// <summary>
    /// Compares wrapped addresses only, so two values are equal exactly when they refer to the same
    /// AVCodec.
    /// </summary>
    public bool Equals(Codec other)
    {
        return EqualityComparer<nint>.Default.Equals(Pointer, other.Pointer);
    }
}
