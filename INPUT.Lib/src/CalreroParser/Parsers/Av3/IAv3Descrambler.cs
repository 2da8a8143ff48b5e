/*
 * Alters a byte Span in place, given its timestamp and key-frame flag.
 */
using System;

namespace INPUT.Lib.CalreroParser.Parsers.Av3;

public interface IAv3Descrambler
{
    void Descramble(Span<byte> buffer, ulong timestamp, bool isKeyFrame);
}
