/*
 * Reads an Airship index file and pairs it with the .mpg file of the same name beside it. The
 * trailer at the end of the index is parsed first to get the block count and time-zone offset. The
 * stream is then rewound and read front to back: every block record, then one frame record for
 * each frame those blocks count. Frame times are shifted by the offset, marked UTC and grouped by
 * encoding into immutable lists.
 */
using System.Collections.Immutable;
using CommunityToolkit.HighPerformance.Buffers;

using INPUT.Lib.CalreroParser.Parsers.FormatBuilder.Decoding;
using INPUT.Lib.CalreroParser.Utilities;

using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace INPUT.Lib.CalreroParser.Parsers.Airship;

public partial record AirshipInputFile
{
	public AirshipInputFile(FileInfo IdxFile, FileInfo MediaFile)
	{
		this.IdxFile = IdxFile;
		this.MediaFile = MediaFile;
	}

	public FileInfo IdxFile { get; init; }
	public FileInfo MediaFile { get; init; }

	public string Channel { get; init; } = string.Empty;

	public IdxFileInfo Index { get; init; }
	public IReadOnlyList<FrameBlockInfo> Blocks { get; init; } = [];
	public IReadOnlyDictionary<AirshipEncoding, IReadOnlyList<FrameInfo>> Streams { get; init; } = new Dictionary<AirshipEncoding, IReadOnlyList<FrameInfo>>();

	public void Deconstruct(out FileInfo IdxFile, out FileInfo MediaFile)
	{
		IdxFile = this.IdxFile;
		MediaFile = this.MediaFile;
	}

	/// <summary>
	/// Returns null when no sibling .mpg exists. All reads below share one stream, so the block
	/// list is materialized before any frame record is read, and the dictionary is built before the
	/// stream is disposed.
	/// </summary>
	public static AirshipInputFile? Parse(FileInfo idxFile)
	{
		FileInfo mpgFile = new(Path.ChangeExtension(idxFile.FullName, "mpg"));

		if (!mpgFile.Exists)
		{
			return null;
		}

		using Stream stream = idxFile.OpenRead();
		IdxFileInfo index = Parse(stream);

		using MemoryOwner<byte> buffer = MemoryOwner<byte>.Allocate(FrameBlockInfo.DataSize);

		stream.Position = 0;

		// One buffer sized for a block record is reused for frame records too, and each read is
		// sliced to the byte count it returned.
		List<FrameBlockInfo> blocks = Enumerable.Range(1, (int)index.BlockInfoCount)
			                              .Select(_ => FrameBlockInfo.Parse(buffer.Span[..stream.Read(buffer.Span[..FrameBlockInfo.DataSize])]))
			                              .ToList();

		// The greedy regex strips everything through the last DVRCapture directory, so
		// "/data/DVRCapture/Cam1/a.idx" yields "Cam1"; with no match, the split starts at the
		// beginning of the path.
		string channel = idxFile.FullName[DvrCapture().Match(idxFile.FullName).Length..]
			.Split(Path.DirectorySeparatorChar)[0];

		IReadOnlyDictionary<AirshipEncoding, IReadOnlyList<FrameInfo>> streams = blocks
			.SelectMany(x => Enumerable.Range(1, x.FrameCount))
			.Select(_ => FrameInfo.Parse(buffer.Span[..stream.Read(buffer.Span[..FrameInfo.DataSize])]))
			.Select(x =>
				{
					DateTime frameTime = x.FrameTime + index.TimeZoneOffset;
					frameTime = DateTime.SpecifyKind(frameTime, DateTimeKind.Utc);

					return x with {FrameTime = frameTime};
				}
			)
			.GroupBy(f => f.EncodeType)
			.ToDictionary(x => x.Key, x =>
				{
					List<FrameInfo> list = [];

					list.AddRange(x);

					return (IReadOnlyList<FrameInfo>)ImmutableList.CreateRange(list);
				}
			);

		return new AirshipInputFile(idxFile, mpgFile)
		       {
			       Channel = channel,
			       Index = index,
			       Blocks = blocks,
			       Streams = streams
		       };
	}

	[GeneratedRegex("^.*[\\\\/]DVRCapture[\\\\/]", RegexOptions.IgnoreCase)]
	private static partial Regex DvrCapture();

	/// <summary>
	/// The trailer is the last IdxFileInfo.DataSize bytes of the stream, and ReadExactly throws if
	/// fewer can be read.
	/// </summary>
	internal static IdxFileInfo Parse(Stream stream)
	{
		stream.Seek(-IdxFileInfo.DataSize, SeekOrigin.End);

		Span<byte> buffer = stackalloc byte[IdxFileInfo.DataSize];

		stream.ReadExactly(buffer);

		return IdxFileInfo.Parse(buffer);
	}
}
