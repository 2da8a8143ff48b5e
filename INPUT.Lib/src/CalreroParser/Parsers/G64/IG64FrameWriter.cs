/*
 * Disposable writer that takes ReadOnlySequence data and exposes a long Position.
 */
using System;
using System.Buffers;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.G64;

internal interface IG64FrameWriter : IDisposable
{
    long Position { get; }

    void Write(ReadOnlySequence<byte> data);
}
