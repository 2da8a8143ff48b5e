using CommunityToolkit.Diagnostics;
using CommunityToolkit.HighPerformance.Buffers;
using CommunityToolkit.HighPerformance.Helpers;
using System.Buffers.Binary;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

public static partial class Dates
{
    public static Expression Decode(IReadOnlyList<Expression> arguments)
    {
        Guard.HasSizeEqualTo(arguments, 3);

        if (arguments is null
            || arguments.Count != 3
            || arguments[0] is not ConstantExpression type
            || arguments[1] is not { } position
            || arguments[2] is not { } length)
        {
            throw new ArgumentException("DATE function did not have the expected arguments.", nameof(arguments));
        }

        return type.Value?.ToString()?.ToUpperInvariant() switch
        {
            "ALRS" => Read(nameof(Alrs), position, length),
            "ALRSSWAP" => Read(nameof(AlrsSwap), position, length),
            "ALRSMEDIA" => Read(nameof(AlrsMedia), position, length),
            "ASCIIGEOV" => Expression.Call(
                typeof(Dates), nameof(AsciiGeov), null,
                FormatBuilderRule.Stream,
                FormatBuilderRule.Frame,
                position,
                length),
            "BINARY" => Read(nameof(Binary), position, length),
            "DATE4BYTE1970" => Read(nameof(Date4Byte1970), position, length),
            "DATE4BYTE2000" => Read(nameof(Date4Byte2000), position, length),
            "DATE8BYTEFILETIMEUTC" => Read(nameof(Date8ByteFileTimeUtc), position, length),
            "DATETIMEUPX" => Read(nameof(DateTimeUpx), position, length),
            "EPOCHBE" => Read(nameof(EpochBe), position, length),
            "EPOCHBE2000" => Read(nameof(EpochBe2000), position, length),
            "EPOCHLE" => Read(nameof(EpochLe), position, length),
            "EPOCHLE2000" => Read(nameof(EpochLe2000), position, length),
            "NVF" => Read(nameof(Nvf), position, length),
            "RICHOX" => Read(nameof(Richox), position, length),
            "YYMDHMMSMS" => Read(nameof(YyMDHMMSMs), position, length),
            "YYMMDDHHMMSS" => Read(nameof(YyMmDdHhMmSs), position, length),
            "OLE" => Read(nameof(OleAutomation), position, length),
            "ACTW" => Read(nameof(Actw), position, length),
            _ => throw new FormatException($"Invalid decoder: {type.Value}"),
        };
    }

    private static DateTime? Read(Stream stream, long position, long length, StreamExtensions.Parser<DateTime?> parser)
    {
        using var owner = SpanOwner<byte>.Allocate((int)length);
        var span = stream.ReadAt(owner.Span, position);
        try
        {
            return parser(span);
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }

    public static DateTime? Alrs(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64);
        return DateTimeOffset.FromUnixTimeMilliseconds((long)BinaryPrimitives.ReadUInt64LittleEndian(bytes) / 1000).UtcDateTime;
    }

    public static DateTime? AlrsSwap(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64);

        Span<byte> swapped = stackalloc byte[ByteArrays.SIZE_OF_UINT64];
        bytes.Slice(4).CopyTo(swapped[..4]);
        bytes[..4].CopyTo(swapped.Slice(4));
        return Alrs(swapped);
    }

    public static DateTime? AlrsMedia(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64);
        return DateTimeOffset.FromUnixTimeMilliseconds((long)(BinaryPrimitives.ReadUInt64LittleEndian(bytes))).UtcDateTime;
    }

    public static DateTime? AsciiGeov(Stream stream, CalreroParsedFrame frame, long position, long length)
    {
        // Length is variable, we only did this based on X-Y-Z format data, not sure how it varies
        using var owner = SpanOwner<byte>.Allocate((int)length);
        var bytes = stream.ReadAt(owner.Span, position);

        // Calrero 6000 has a length byte at this position, legacy does not
        var stringOffset = bytes[0] == 0
            ? ByteArrays.SIZE_OF_UINT32 + 1 // length + delimiter
            : ByteArrays.SIZE_OF_UINT32;

        //length of the string that follows
        var stringLength = BinaryPrimitives.ReadInt32LittleEndian(bytes[stringOffset..]);

        stringOffset += ByteArrays.SIZE_OF_INT32; //skip the value that we just read

        var geovString = Encoding.ASCII.GetString(bytes.Slice(stringOffset, stringLength)); //(100)5Y+N£7hh:mm:ss.SSS

        var match = AsciiGeovPattern().Match(geovString);

        if (match?.Success is true)
        {
            var year = match.GetInt(nameof(DateTime.Year), DateTime.MinValue.Year);
            var month = match.GetInt(nameof(DateTime.Month), DateTime.MinValue.Month);
            var day = match.GetInt(nameof(DateTime.Day), DateTime.MinValue.Day);

            var hour = match.GetInt(nameof(DateTime.Hour));
            var minute = match.GetInt(nameof(DateTime.Minute));
            var second = match.GetInt(nameof(DateTime.Second));
            var millisecond = match.GetInt(nameof(DateTime.Millisecond));

            var date = new DateTime(year, month, day, hour, minute, second, millisecond);

            if (date.Date == DateTime.MinValue) //timestamp is time only
            {
                if (frame.PreviousFrame?.Timestamp is { } timestamp)
                {
                    date = timestamp.Date + date.TimeOfDay; //apply the timestamp's date to our time-only value

                    if (timestamp.Hour == 23 && date.Hour == 0) //timestamp wrapped across midnight
                    {
                        date = date.AddDays(1); //moved into the next day
                    }
                }
            }

            return date;
        }

        return null;
    }

    public static DateTime? Binary(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64);
        return DateTime.FromBinary(BinaryPrimitives.ReadInt64LittleEndian(bytes));
    }

    public static DateTime? Date4Byte1970(ReadOnlySpan<byte> bytes) =>
        Date4Byte(bytes, ByteArrays.UNIX_YEAR_1970);

    public static DateTime? Date4Byte2000(ReadOnlySpan<byte> bytes) =>
        Date4Byte(bytes, ByteArrays.UNIX_YEAR_2000);

    public static DateTime? Date4Byte(ReadOnlySpan<byte> bytes, int yearOffset)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT32);
        var uinteger = BinaryPrimitives.ReadUInt32LittleEndian(bytes);

        var seconds = (int)BitHelper.ExtractRange(uinteger, 0, 6);
        var milliseconds = (int)BitHelper.ExtractRange(uinteger, 6, 6);
        var hours = (int)BitHelper.ExtractRange(uinteger, 12, 5);
        var day = (int)BitHelper.ExtractRange(uinteger, 17, 5);
        var month = (int)BitHelper.ExtractRange(uinteger, 22, 4);
        var year = (int)BitHelper.ExtractRange(uinteger, 26, 6) + yearOffset;

        return new DateTime(year, month, day, hours, milliseconds, seconds);
    }

    public static DateTime? Date8ByteFileTimeUtc(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64);
        var x = BinaryPrimitives.ReadInt64LittleEndian(bytes);
        return x is > 0 and < 2650467743999999999
            ? DateTime.SpecifyKind(DateTime.FromFileTimeUtc(x), DateTimeKind.Utc)
            : null;
    }

    public static DateTime? DateTimeUpx(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_INT16 + ByteArrays.SIZE_OF_INT32);

        var date = BinaryPrimitives.ReadInt16LittleEndian(bytes);
        var time = BinaryPrimitives.ReadInt32LittleEndian(bytes.Slice(2));

        var year = ((date >> 9) & 0x3F) + ByteArrays.UNIX_YEAR_2000;
        var month = (date >> 5) & 0x0F;
        var day = date & 0x1F;
        var tod = TimeSpan.FromMilliseconds(time);

        return new DateTime(year, month, day) + tod;
    }

    public static DateTime? EpochBe(ReadOnlySpan<byte> bytes)
    {
        var date = bytes.Length switch
        {
            2 => BinaryPrimitives.ReadUInt16BigEndian(bytes),
            4 or 8 =>
                BinaryPrimitives.ReadUInt32BigEndian(bytes),
            5 => //EPOCHBE-SHORT3-LONG … -LONG
                BinaryPrimitives.ReadUInt32BigEndian(bytes),
            6 =>
                BinaryPrimitives.ReadUInt32BigEndian(bytes),
            _ => throw new ArgumentException("epochbe requires 2, 4, 5, 6 or 8 bytes", nameof(bytes))
        };

        var offset = DateTimeOffset.FromUnixTimeSeconds(date);

        var ms = bytes.Length switch
        {
            5 => bytes[4] * 10u, // epochbe-short3-long
            6 => BinaryPrimitives.ReadUInt16BigEndian(bytes[4..]),
            8 => BinaryPrimitives.ReadUInt32BigEndian(bytes[4..]),
            _ => 0u
        };

        ms = ms switch
        {
            > 1000 and < 1000000 => ms / 1000u,
            > 0 and < 1000 => ms,
            _ => 0
        };

        offset = offset.AddMilliseconds(ms);

        return offset.UtcDateTime;
    }

    public static DateTime? EpochBe2000(ReadOnlySpan<byte> bytes) =>
        bytes.Length switch
        {
            2 => DateTimeOffset.FromUnixTimeSeconds(BinaryPrimitives.ReadUInt16BigEndian(bytes)),
            4 => DateTimeOffset.FromUnixTimeSeconds(BinaryPrimitives.ReadUInt32BigEndian(bytes)),
            _ => throw new ArgumentException("EpochBe2000 requires 2 or 4 bytes", nameof(bytes))
        } switch
        {
            var offset => (new DateTimeOffset(ByteArrays.UNIX_YEAR_2000, 1, 1, 0, 0, 0, TimeSpan.Zero) + (offset - DateTimeOffset.UnixEpoch)).UtcDateTime
        };

    public static DateTime? EpochLe(ReadOnlySpan<byte> bytes)
    {
        var date = bytes.Length switch
        {
            2 => BinaryPrimitives.ReadUInt16LittleEndian(bytes),
            4 or 8 => BinaryPrimitives.ReadUInt32LittleEndian(bytes),
            6 => BinaryPrimitives.ReadUInt32LittleEndian(bytes),
            _ => throw new ArgumentException("epochle requires 2, 4, 6 or 8 bytes", nameof(bytes))
        };

        var offset = DateTimeOffset.FromUnixTimeSeconds(date);

        var ms = bytes.Length switch
        {
            6 => BinaryPrimitives.ReadUInt16LittleEndian(bytes[4..]),
            8 => BinaryPrimitives.ReadUInt32LittleEndian(bytes[4..]),
            _ => 0u
        };

        ms = bytes.Length switch
        {
            6 when ms is > 0 and < 1000 => ms,
            8 => ms switch
            {
                > 1000 and < 1000000 => ms / 1000u,
                _ => 0
            },
            _ => 0
        };

        offset = offset.AddMilliseconds(ms);

        return offset.UtcDateTime;
    }

    public static DateTime? EpochLeUtc(ReadOnlySpan<byte> bytes) =>
        EpochLe(bytes) switch
        {
            { Kind: DateTimeKind.Unspecified } x => DateTime.SpecifyKind(x, DateTimeKind.Utc),
            { Kind: DateTimeKind.Utc } x => x,
            { } x => x.ToUniversalTime(),
            null => null
        };

    public static DateTime? EpochLe2000(ReadOnlySpan<byte> bytes) =>
        bytes.Length switch
        {
            2 => DateTimeOffset.FromUnixTimeSeconds(BinaryPrimitives.ReadUInt16LittleEndian(bytes)),
            4 => DateTimeOffset.FromUnixTimeSeconds(BinaryPrimitives.ReadUInt32LittleEndian(bytes)),
            _ => throw new ArgumentException("EpochLe2000 requires 2 or 4 bytes", nameof(bytes))
        } switch
        {
            var offset => (new DateTimeOffset(ByteArrays.UNIX_YEAR_2000, 1, 1, 0, 0, 0, TimeSpan.Zero) + (offset - DateTimeOffset.UnixEpoch)).UtcDateTime
        };

    public static DateTime? Nvf(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64 + ByteArrays.SIZE_OF_UINT16 + 1);
        var ms = ByteArrays.IntL2R(bytes.Slice(0, 4));
        var dd = bytes[8];
        var mm = bytes[7];
        var yyyy = BinaryPrimitives.ReadUInt16BigEndian(bytes.Slice(9));

        return new DateTime(yyyy, dd, mm) + TimeSpan.FromMilliseconds(ms);
    }

    public static DateTime? Richox(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, 8 * ByteArrays.SIZE_OF_UINT16);//eight 16-bit fields
        var ms = BinaryPrimitives.ReadUInt16LittleEndian(bytes.Slice(14)); //milliseconds
        var ss = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(12));
        var mi = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(10));
        var hh = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(8));
        var dd = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(6));
        var mm = BinaryPrimitives.ReadInt16LittleEndian(bytes.Slice(2));
        var yyyy = BinaryPrimitives.ReadUInt16LittleEndian(bytes.Slice(0, 2));

        var date = new DateTime(yyyy, mm, dd, hh, mi, ss);

        if (ms < 1000)
        {
            date = date.AddMilliseconds(ms);
        }

        return date;
    }

    public static DateTime? YyMDHMMSMs(ReadOnlySpan<byte> bytes)
    {
        //Based on Atlas100 and its "XXQUTD RS232C送信書式.pdf" test data and its manual "取扱説明書1&2.pdf"
        Guard.HasSizeEqualTo<byte>(bytes, ByteArrays.SIZE_OF_UINT64);//uint16 + 2x uint8 + 2x uint8 + ushort
        var yy = BinaryPrimitives.ReadUInt16LittleEndian(bytes.Slice(0, 2)); //year
        var mm = bytes[2]; //month
        var dd = bytes[3]; //day
        var hh = bytes[4]; //hour
        var mi = bytes[5]; //minute
        var ms = BinaryPrimitives.ReadUInt16LittleEndian(bytes.Slice(6, 2));
        var ss = ms / 1000; //seconds
        ms %= 1000;
        return new DateTime(yy, mm, dd, hh, mi, ss, ms);
    }

    public static DateTime? YyMmDdHhMmSs(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, 6 * ByteArrays.SIZE_OF_UINT8);

        var y2 = bytes[0];
        var mm = bytes[1];
        var dd = bytes[2];
        var hh = bytes[3];
        var mi = bytes[4];
        var ss = bytes[5];

        return new DateTime(y2 + ByteArrays.UNIX_YEAR_2000, mm, dd, hh, mi, ss);
    }

    public static DateTime? Actw(ReadOnlySpan<byte> bytes)
    {
        Guard.HasSizeEqualTo<byte>(bytes, 6 * ByteArrays.SIZE_OF_UINT8);

        return new DateTime(Bcd(bytes[0]) + ByteArrays.UNIX_YEAR_2000, Bcd(bytes[1]), Bcd(bytes[2]), Bcd(bytes[3]), Bcd(bytes[4]), Bcd(bytes[5]));
    }

    public static DateTime OleAutomation(ReadOnlySpan<byte> bytes) => DateTime.FromOADate(
        BinaryPrimitives.ReadDoubleLittleEndian(bytes)
        );

    [GeneratedRegex(@"(?<Time>(?<Hour>[0-9]{1,2}):(?<Minute>[0-9]{1,2}):(?<Second>[0-9]{1,2})(\.(?<Millisecond>[0-9]{1,3}))?)
(\((?<Year>[0-9]{4})/(?<Month>[0-9]{1,2})/(?<Day>[0-9]{1,2})\))?", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled)]
    private static partial Regex AsciiGeovPattern();

    private static Expression Read(string parser, Expression position, Expression length)
    {
        var param = Expression.Parameter(typeof(ReadOnlySpan<byte>));
        var lambda = Expression.Lambda<StreamExtensions.Parser<DateTime?>>(
            Expression.Convert( //((DateTime?)AND DECODER CALL)
                Expression.Call(typeof(Dates), parser, null /*GENERIC TYPES*/, param), typeof(DateTime?)
                ),
            param
        );

        return Expression.Call( //Read(stream, position, length, DECODER DELEGATE)
            typeof(Dates), nameof(Read), null /*GENERIC TYPES*/,
            FormatBuilderRule.Stream, position, length,
            lambda
            );
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int Bcd(byte value) => (int)(BitHelper.ExtractRange(value, 4, 4) * 10 + BitHelper.ExtractRange(value, 0, 4));

    extension(Match match)
    {
        internal int GetInt(string name, int @default = 0) => match.Groups[name].Value is { } value
            ? int.TryParse(value, out var result) ? result : @default
            : @default;
    }
}
