/*
 * Decodes one 18-byte little-endian frame record. Guard throws unless the span is exactly DataSize
 * long.
 */
using System.Buffers.Binary;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Length;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public readonly record struct FrameInfo
        {
            [FixedSize(StaticValue = DataSize)]
            public required AirshipEncoding EncodeType { get; init; }
            public required AirshipFrameType FrameType { get; init; }
            [Unit(UnitType.Bytes)]
            public required uint Size { get; init; }
            [Complex<OleDate>]
            public required DateTime FrameTime { get; init; }
            public required uint Offset { get; init; }

            // Data size from spec (1 byte encoding,1 byte type,4 byte size, 8 byte time, 4 byte offset = 18 bytes)  
            public const int DataSize = 18;

            /// <summary>
            /// Byte 0 is the encoding and byte 1 the frame type; neither enum cast is
            /// range-checked. Bytes 2–5 hold Size, bytes 6–13 the OLE Automation date, and bytes
            /// 14–17 Offset.
            /// </summary>
            public static FrameInfo Parse(ReadOnlySpan<byte> bytes)
            {
                Guard.HasSizeEqualTo(bytes, DataSize);
                return new FrameInfo
                {
                    EncodeType = (AirshipEncoding)bytes[0],
                    FrameType = (AirshipFrameType)bytes[1],
                    Size = BinaryPrimitives.ReadUInt32LittleEndian(bytes[2..]),
                    FrameTime = Dates.OleAutomation(bytes[6..]),
                    Offset = BinaryPrimitives.ReadUInt32LittleEndian(bytes[14..])
                };
            }
        };
