/*
 * Carries audio header values as plain settable properties with no parsing or checks, so keeping
 * sizes, rates and flags consistent rests with whatever code fills it.
 */
namespace INPUT.Lib.CalreroParser.Parsers.Blk.Models;

internal class AudioHeaderInfo
{
    public ushort FormatTag { get; set; }

    public ushort Channels { get; set; }

    public uint SamplesPerSec { get; set; }

    public uint AvgBytesPerSec { get; set; }

    public ushort BlockAlign { get; set; }

    public uint BitsPerSample { get; set; }

    public uint FactSampleCount { get; set; }

    public uint FactSize { get; set; }

    public uint RiffSize { get; set; }

    public uint FmtSize { get; set; }

    public uint DataSize { get; set; }

    public ushort ExtraSize { get; set; }

    /// <summary>
    /// Starts as an empty array, so an unset instance holds no null here.
    /// </summary>
    public byte[] ExtraBytes { get; set; } = [];

    public long HeaderLength { get; set; }

    public bool IsWavFormat { get; set; }
}
