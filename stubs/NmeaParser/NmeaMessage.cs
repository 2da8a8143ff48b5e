// Stand-in for the NmeaParser package (not served here): only the members INPUT.Lib uses.
using System.Globalization;

namespace NmeaParser.Messages;

/// <summary>One NMEA 0183 sentence.</summary>
public abstract class NmeaMessage
{
    protected NmeaMessage(string[] fields) => Fields = fields;

    public string[] Fields { get; }

    /// <summary>
    /// Parses "$TTSSS,f1,f2,...*hh". Throws <see cref="ArgumentException"/> when the text is not a
    /// sentence or its checksum does not match. RMC sentences give an <see cref="Rmc"/>.
    /// </summary>
    public static NmeaMessage Parse(string message)
    {
        message = message.Trim();

        if (message.Length < 6 || message[0] != '$')
        {
            throw new ArgumentException("Not an NMEA sentence.", nameof(message));
        }

        var star = message.LastIndexOf('*');
        var body = star < 0 ? message[1..] : message[1..star];

        if (star >= 0)
        {
            var checksum = body.Aggregate(0, (c, ch) => c ^ ch);

            if (!int.TryParse(message[(star + 1)..], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var expected) || expected != checksum)
            {
                throw new ArgumentException("Invalid NMEA checksum.", nameof(message));
            }
        }

        var fields = body.Split(',');
        return fields[0].Length == 5 && fields[0].EndsWith("RMC", StringComparison.Ordinal) ? new Rmc(fields) : new UnknownMessage(fields);
    }
}

/// <summary>A sentence type this stand-in does not decode.</summary>
public sealed class UnknownMessage(string[] fields) : NmeaMessage(fields);

/// <summary>Recommended minimum navigation information (RMC).</summary>
public sealed class Rmc : NmeaMessage
{
    public Rmc(string[] fields) : base(fields)
    {
        if (fields.Length < 10)
        {
            throw new ArgumentException("Invalid RMC sentence.");
        }

        Latitude = ToDegrees(fields[3], fields[4], 2);
        Longitude = ToDegrees(fields[5], fields[6], 3);
        var time = fields[1].Length >= 6 ? fields[1] : "000000";
        FixTime = DateTime.TryParseExact(fields[9] + time[..6], "ddMMyyHHmmss", CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var fix)
            ? new DateTimeOffset(fix, TimeSpan.Zero).AddSeconds(time.Length > 6 ? double.Parse("0" + time[6..], CultureInfo.InvariantCulture) : 0)
            : DateTimeOffset.MinValue;
    }

    public double Latitude { get; }

    public double Longitude { get; }

    public DateTimeOffset FixTime { get; }

    /// <summary>"ddmm.mmmm" (or "dddmm.mmmm") and a hemisphere letter to signed decimal degrees.</summary>
    private static double ToDegrees(string value, string hemisphere, int degreeDigits)
    {
        if (value.Length < degreeDigits)
        {
            return double.NaN;
        }

        var degrees = double.Parse(value[..degreeDigits], CultureInfo.InvariantCulture)
                      + double.Parse(value[degreeDigits..], CultureInfo.InvariantCulture) / 60;
        return hemisphere is "S" or "W" ? -degrees : degrees;
    }
}
