/*
 * Packet position bits: 2 marks the start, 1 the end, neither means middle, and both together are
 * named Unknown.
 */
using System;

namespace INPUT.Lib.CalreroParser.Utilities;

[Flags]
internal enum PacketType
{
    Unknown = 3,
    Start = 2,
    Middle = 0,
    End = 1,
}
