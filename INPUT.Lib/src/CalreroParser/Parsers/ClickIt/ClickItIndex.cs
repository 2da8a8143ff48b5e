/*
 * Reads timestamps from a ClickIt .ctf index and copies them onto carved frames by position.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;

namespace INPUT.Lib.CalreroParser.Parsers.ClickIt;

class ClickItIndex
{
    /// <summary>
    /// After a 25-byte header, the file is read as records of an 8-byte time value followed by 19
    /// skipped bytes, and values that decode to null are dropped. Reading stops when fewer than 19
    /// bytes follow a value. For example, a 79-byte file yields two values, read at offsets 25 and
    /// 52.
    /// </summary>
    private static List<DateTime> ParseTimestamps(RelatedPath indexPathInfo)
    {
        List<DateTime> timestamps = new List<DateTime>();
        var file = new FileInfo(indexPathInfo.Path);
        using Stream stream = file.OpenRead();
        stream.Position = 25;
        Span<byte> buffer = stackalloc byte[8];
        while (stream.Position < stream.Length)
        {
            stream.ReadExactly(buffer);
            DateTime? dateTime = Dates.Date8ByteFileTimeUtc(buffer);
            if (dateTime != null)
            {
                timestamps.Add(dateTime.Value);
            }

            if (stream.Length - stream.Position < 19)
            {
                break;
            }

            stream.Position += 19;
        }
        return timestamps;
    }

    public static void AssignTimestamps(List<CalreroParsedFrame> frames, RelatedPath indexPathInfo)
    {
        var timestamps = ParseTimestamps(indexPathInfo);
        // Timestamps are applied only when their count equals the frame count. Otherwise no frame
        // is changed.
        if (frames.Count == timestamps.Count)
            for (int i = 0; i < frames.Count; i++)
            {
                frames[i].Timestamp = timestamps[i];
            }
    }
}
