/*
 * Orders media streams for display: video first, then audio, then subtitles, then anything else,
 * and within one codec type by the NaturalStringComparer's ordering of names. Instances come
 * either from raw values or from a StreamInputNode's name and its stream's codec type. Every
 * comparison operator routes through CompareTo, and equality mirrors CompareTo's same-codec
 * branch.
 */
using System;
using INPUT.Lib.Utilities;
using INPUT.ViewModels.Nodes;

namespace INPUT.Common.Utilities;

public readonly struct SortableStream : IComparable<SortableStream>, IComparable, IEquatable<SortableStream>
{
    public string CodecType { get; init; }

    public string Name { get; init; }

    public SortableStream(string codecType, string name)
    {
        CodecType = codecType;
        Name = name;
    }

    public SortableStream(StreamInputNode node)
    {
        ArgumentNullException.ThrowIfNull(node);
        Name = node.Name;
        CodecType = node.Stream.CodecType;
    }

    public int CompareTo(SortableStream other)
    {
        // When codec types differ ignoring case, the sign comes from the rank difference: video
        // (0) against subtitle (2) gives -2. Two different unrecognised types both rank 3 and give
        // 0 without comparing names.
        return !string.Equals(CodecType, other.CodecType, StringComparison.OrdinalIgnoreCase) 
                   ? GetIndexOf(CodecType) - GetIndexOf(other.CodecType)
                   : new NaturalStringComparer().Compare(Name, other.Name);
    }

    /// <summary>
    /// Anything that is not a stream key sorts after every stream key.
    /// </summary>
    public int CompareTo(object? obj) => obj is SortableStream other ? CompareTo(other) : -1;

    internal static int GetIndexOf(string codecType)
    {
        // Matching is against the Stream constants exactly, so every other string ranks 3, after
        // subtitles.
        int result = codecType switch
        {
            INPUT.Lib.Models.Stream.VideoCodecType => 0,
            INPUT.Lib.Models.Stream.AudioCodecType => 1,
            INPUT.Lib.Models.Stream.SubtitleCodecType => 2,
            _ => 3
        };

        return result;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(base.GetHashCode(), Name, CodecType);
    }

    public static bool operator ==(SortableStream left, SortableStream right) => left.Equals(right);

    public static bool operator !=(SortableStream left, SortableStream right) => !(left == right);

    public static bool operator <(SortableStream left, SortableStream right) => left.CompareTo(right) < 0;

    public static bool operator <=(SortableStream left, SortableStream right) => left.CompareTo(right) <= 0;

    public static bool operator >(SortableStream left, SortableStream right) => left.CompareTo(right) > 0;

    public static bool operator >=(SortableStream left, SortableStream right) => left.CompareTo(right) >= 0;

    public bool Equals(SortableStream other)
    {
        // Equal exactly when CompareTo's same-type branch would return 0, so the case of the codec
        // type is ignored.
        return string.Equals(CodecType, other.CodecType, StringComparison.OrdinalIgnoreCase)
            && new NaturalStringComparer().Compare(Name, other.Name) == 0;
    }
}
