using Stream = System.IO.Stream;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using CommunityToolkit.Diagnostics;
using INPUT.Lib.Models;
using NmeaParser.Messages;
using static INPUT.Lib.CalreroParser.Parsers.FormatBuilder.FormatBuilderRule;
using Global = INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding.ByteArrays;
using Rmc = NmeaParser.Messages.Rmc;

namespace INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

/// <summary>
/// An assembly format for byte array (or byte sequence) decoding and static utility methods.
/// </summary>
public static class ByteArrays
{
	public const int SIZE_OF_UINT8 = sizeof(byte);
	public const int SIZE_OF_UINT16 = sizeof(ushort);
	public const int SIZE_OF_UINT32 = sizeof(uint);
	public const int SIZE_OF_UINT64 = sizeof(ulong);
	public const int SIZE_OF_INT16 = sizeof(short);
	public const int SIZE_OF_INT32 = sizeof(int);
	public const int UNIX_YEAR_1970 = 1970;
	public const int UNIX_YEAR_2000 = 2000;

	/// <summary>
	/// Builds a call to the stream Match overload. With two arguments the pattern's length comes
	/// from the constant itself; with three the middle argument is the length. Any other
	/// non-constant pattern falls back to length 1.
	/// </summary>
	public static Expression Match(IReadOnlyList<Expression> arguments)
	{
		Guard.IsTrue(arguments.Count is 2 or 3, "arguments.Count is 2 or 3");

		var lastArgument = arguments[^1];
		// A byte[] pattern gives one byte per element, and a FuzzyByteArray gives two hex digits
		// per byte, so "0A1B" gives length 2.
		var length = arguments switch
		{
			// For constants, we can avoid expression tree evaluation during expression compilation:
			[_, ConstantExpression { Value: byte[] bytes }] => Expression.Constant((long)bytes.Length),
			[_, ConstantExpression { Value: FuzzyByteArray fba }] => Expression.Constant(fba.HexBytes.Length / 2L),
			// For expression, leave its evaluation till when Match is called:
			[_, not null and var arg, _] => arg,
			_ => Expression.Constant(1L)
		};
		return Expression.Call(typeof(Global), nameof(Match), null, FormatBuilderRule.Stream, arguments[0], length,
			Expression.Convert(lastArgument, typeof(FuzzyByteArray)));
	}

	public static Expression Decode(IReadOnlyList<Expression> arguments)
	{
		Guard.HasSizeEqualTo(arguments, 3, nameof(arguments));

		// The decoder name must be a compile-time constant because it selects which reader is
		// built; position and length may be any expression.
		if (arguments is not [ConstantExpression { Value: var type }, not null and var position, not null and var length])
			throw new ArgumentException("DECODE function did not have the expected arguments.", nameof(arguments));

		var typeName = type?.ToString();
		return typeName?.ToUpperInvariant() switch
		{
			"ASCII" => ReadOrEmpty<string>(nameof(Ascii), position, length),
			"ASCII0000" => ReadOrEmpty<string>(nameof(Ascii0000), position, length),
			"HEX" => ReadOrEmpty<byte[]>(nameof(Hex), position, length),
			"INTCHAR" => ReadOrEmpty<char>(nameof(IntChar), position, length),
			"INTL2R" => ReadOrEmpty<long>(nameof(IntL2R), position, length),
			"INTR2L" => ReadOrEmpty<long>(nameof(IntR2L), position, length),
			"NMEA" => Expression.Call(null, new Func<Stream, long, long, CalreroParsedFrame, TimestampedGpsLocation?>(Nmea).Method, FormatBuilderRule.Stream, position, length, Frame),
			"INTRNIBBLE" => ReadOrEmpty<byte>(nameof(IntRNibble), position, length),
			_ => throw new FormatException($"Invalid decoder: {typeName}")
		};
	}

	/// <summary>
	/// Returns a string created from all characters until the first null, if present.
	/// </summary>
	public static string Ascii(ReadOnlySpan<byte> bytes)
	{
		var index = bytes.IndexOf((byte)0);
		if (index >= 0)
			bytes = bytes[..index];

		return Encoding.ASCII.GetString(bytes);
	}

	/// <summary>
	/// Returns a string created from all characters (even nulls). Truncates at the first double occurrence of null.
	/// </summary>
	public static string Ascii0000(ReadOnlySpan<byte> bytes)
	{
		// Only a pair of nulls ends the text; single nulls before it are dropped by the filter
		// below, so "A\0B\0\0C" gives "AB".
		var index = bytes.IndexOf((ReadOnlySpan<byte>)[0, 0]);
		if (index >= 0)
			bytes = bytes[..index];

		return Encoding.ASCII.GetString(bytes.ToArray().Where(static b => b != 0).ToArray());
	}

	public static byte[] Hex(ReadOnlySpan<byte> bytes)
	{
		return bytes.ToArray();
	}

	/// <summary>
	/// Returns a char made from all bytes.
	/// </summary>
	public static char IntChar(ReadOnlySpan<byte> bytes)
	{
		Guard.HasSizeEqualTo(bytes, 1, nameof(bytes));

		return (char)bytes[0];
	}

	/// <summary>
	/// Returns a long made from all bytes: from left to right. Shorter arrays will be padded on the left.
	/// </summary>
	public static long IntL2R(ReadOnlySpan<byte> bytes)
	{
		// Lengths of 3 and 5 to 7 are widened with leading zeros to the next supported width, then
		// read again. Lengths of 8 and up read only the first eight bytes as a signed value.
		return bytes.Length switch
		{
			0 => 0,
			1 => bytes[0],
			2 => BinaryPrimitives.ReadUInt16BigEndian(bytes),
			3 => Pad(bytes, 4),
			4 => BinaryPrimitives.ReadUInt32BigEndian(bytes),
			5 or 6 or 7 => Pad(bytes, 8),
			_ => BinaryPrimitives.ReadInt64BigEndian(bytes)
		};

		long Pad(ReadOnlySpan<byte> c, int length)
		{
			Span<byte> padded = stackalloc byte[length];
			// Zeros go in front so the value keeps its magnitude: 01 02 03 becomes 00 01 02 03,
			// which is 0x010203.
			var offset = padded.Length - c.Length;
			c.CopyTo(padded[offset..]);
			return IntL2R(padded);
		}
	}

	/// <summary>
	/// Returns a long made from all bytes: from right to left. Shorter arrays will be padded on the right.
	/// </summary>
	public static long IntR2L(ReadOnlySpan<byte> bytes)
	{
		return bytes.Length switch
		{
			0 => 0,
			1 => bytes[0],
			2 => BinaryPrimitives.ReadUInt16LittleEndian(bytes),
			3 => Pad(bytes, 4),
			4 => BinaryPrimitives.ReadUInt32LittleEndian(bytes),
			5 or 6 or 7 => Pad(bytes, 8),
			_ => BinaryPrimitives.ReadInt64LittleEndian(bytes)
		};

		long Pad(ReadOnlySpan<byte> c, int length)
		{
			Span<byte> padded = stackalloc byte[length];
			// Zeros go after the bytes for little-endian: 01 02 03 becomes 01 02 03 00, which is
			// 0x030201.
			c.CopyTo(padded);
			return IntR2L(padded);
		}
	}

	/// <summary>
	/// Tries to parse a location from a section of bytes.<br/>
	/// If there's no GPS location, returns <see langword="null"/>.
	/// </summary>
	public static TimestampedGpsLocation? Nmea(Stream stream, long position, long length, CalreroParsedFrame frame)
	{
		var (latitude, longitude, utc) = GetTimestampedLocation(stream, position, (int)length);
		// The frame is updated only when the latitude, longitude and time are all present.
		// Otherwise an earlier GpsFrame, possibly null, is returned unchanged.
		if (latitude is { } lat && longitude is { } lon && utc is { } time)
		{
			frame.GpsFrame = new(lat, lon, time);
			frame.FrameType = CalreroParsedFrame.FrameTypes.Gps;
			frame.Timestamp = time;
		}
		return frame.GpsFrame;
	}

	/// <summary>
	/// Returns a reverse nibble.
	/// </summary>
	public static byte IntRNibble(ReadOnlySpan<byte> bytes)
	{
		Guard.HasSizeEqualTo(bytes, 1, nameof(bytes));

		// This keeps only the low four bits: 0xAB gives 0x0B.
		return (byte)(bytes[0] & 0b00001111);
	}

	/// <summary>
	/// Wraps the named decoder as a span parser and hands it to StreamExtensions.ReadExactly along
	/// with the position and length.
	/// </summary>
	static Expression ReadOrEmpty<T>(string parser, Expression position, Expression length)
	{
		var stream = Expression.Parameter(typeof(ReadOnlySpan<byte>));
		var parserExpression = Expression.Lambda<StreamExtensions.Parser<T>>(
			Expression.Call(typeof(Global), parser, null, stream),
			stream);
		return Expression.Call(
			typeof(StreamExtensions),
			nameof(StreamExtensions.ReadExactly),
			[typeof(T)],
			FormatBuilderRule.Stream, position, length, parserExpression);
	}

	internal static (double? latitude, double? longitude, DateTime? timestamp) GetTimestampedLocation(Stream stream, long location, int length)
	{
		if (length <= 0)
			return default;

		string value = stream.ReadExactly(location, length, Ascii);
		if (string.IsNullOrEmpty(value))
			return default;

		try
		{
			// Only RMC sentences give a fix. Other sentence types, and text that makes the parser
			// throw ArgumentException, give no location.
			if (NmeaMessage.Parse(value) is Rmc rmc)
				return (rmc.Latitude, rmc.Longitude, rmc.FixTime.UtcDateTime);
		}
		catch (ArgumentException)
		{
		}
		return default;
	}
}
