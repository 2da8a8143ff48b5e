/*
 * Read-only view of one stored frame. CaptureDateTime counts days as a double, so 10.25 means ten
 * days plus a quarter day, or 06:00 on that day, and multiplying it by TimeSpan.TicksPerDay gives
 * DateTime ticks.
 */
using System.IO;
using INPUT.Lib.CalreroParser.Parsers.FL4.Inputs;

namespace INPUT.Lib.CalreroParser.Parsers.FL4.Models;

internal interface IVaultFrame
{
    FileInfo File { get; }

    int InputId { get; }

    Fl4Codec CodecType { get;  }

    /// <summary>
    /// Double days since January 1, 0001.
    /// </summary>
    double CaptureDateTime { get; }

    long FrameOffset { get; }

    uint FrameLength { get; }

    bool IsIFrame { get; }

    int WidthOrSamplingFreq { get; }

    int HeightOtBitsPerSample { get; }
}
