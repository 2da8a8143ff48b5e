using Stream = System.IO.Stream;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.XPath;
using INPUT.Lib.Gps.Norderio;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Norderio.Model.Atoms;
using INPUT.Lib.CalreroParser.Mpeg4;
using INPUT.Lib.CalreroParser.Parsers;
using INPUT.Lib.Utilities;
namespace INPUT.Lib.CalreroParser.Norderio;

/// <summary>
/// File format for Norderio camera mp4 recordings.
/// </summary>
public class NorderioMp4Format : IFileFormat, IFormat
{
	/// <summary>
	/// Gets the display name of the format.
	/// </summary>
	public string Name => "Norderio mp4";

	/// <summary>
	/// Determines whether the stream is an mp4 file carrying an Norderio uuid atom.
	/// </summary>
	public bool Supports(Stream stream)
	{
		if (!CustomParserHelpers.MatchesPattern(stream, "ftyp"u8, 4))
		{
			return false;
		}

		// Only a uuid box that holds a locd child is checked, and only its id decides support.
		var uuidElement = Mp4Document.Parse(stream, 0).XPathSelectElement("//uuid[./locd]");
		if (uuidElement == null)
		{
			return false;
		}

		var uuidAtom = new NorderioUuidAtom(uuidElement).Parse(stream);
		return uuidAtom.Id.Span.SequenceEqual(NorderioUuidAtom.NorderioUuid.Span)
			|| uuidAtom.Id.Span.SequenceEqual(NorderioUuidAtom.NorderioV2Uuid.Span);
	}

	/// <summary>
	/// Parses the file into its gps segment and its media segments.
	/// </summary>
	public Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, Parsers.FormatBuilder.FormatCarvingOptions options)
	{
		if (!PathHelper.TryGetInfo(nodeData.FilePath, out var info) || info is not FileInfo { Exists: true } file)
		{
			throw new FileNotFoundException(Name + " cannot convert.", nodeData.FilePath);
		}

		using var stream = file.OpenRead();
		DateTime? startTime;
		// The gps segment must be read first because it sets startTime, which the media segments
		// then use for their timestamps.
		return Task.FromResult(new CalreroParseResult(file.FullName, null)
		{
			Status = CalreroParseResult.ParseResultStatus.Success,
			MergedFile = file.FullName,
			ParsedGpsSegments = { ReadGpsSegment(stream, out startTime) },
			ParsedSegments = stream.ToCalreroSegments(startTime, options.Cancellation).ToList()
		});
	}

	/// <summary>
	/// Reads the gps points of the recording and derives the recording start time from the first beacon.
	/// </summary>
	internal static CalreroParsedGpsSegment ReadGpsSegment(Stream stream, out DateTime? startTime)
	{
		startTime = null;
		var document = Mp4Document.Parse(stream, 0);
		var segment = new CalreroParsedGpsSegment { SegmentType = CalreroParsedSegmentType.Gps };

		var locdElement = document.XPathSelectElement("//uuid/locd");
		if (locdElement == null)
		{
			return segment;
		}

		var slteElement = document.XPathSelectElement("//uuid/slte");
		if (slteElement == null)
		{
			return segment;
		}

		var slte = new SlteAtom(slteElement).Parse(stream);
		// Only the first beacon is used; a missing or empty list leaves startTime null and returns
		// the segment without points.
		if (slte?.Data is not { Count: >= 1 } beacons || beacons[0] is not { } beacon)
		{
			return segment;
		}

		// The beacon pairs a wall-clock time with a presentation time, so wall clock minus pts
		// gives the wall-clock time at pts zero; for example 1,700,000,005,000 ms at pts 5,000
		// gives a start of 1,700,000,000,000 ms.
		var start = DateTimeOffset.FromUnixTimeMilliseconds(beacon.SystemEpochTimestampMs - beacon.PtsMilliseconds).UtcDateTime;
		startTime = start;

		var locd = new LocdAtom(locdElement).Parse(stream);
		// Each point is placed relative to the same beacon, so a point 2,000 ms after the beacon's
		// pts lands 2,000 ms after its wall-clock time.
		segment.GpsFrames.AddRange(locd.Data.Select(x => new TimestampedGpsLocation((double)x.Latitude, (double)x.Longitude)
		{
			TimeStamp = start.AddMilliseconds(x.PointMilliseconds)
		}));
		return segment;
	}
}
