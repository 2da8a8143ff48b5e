using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using INPUT.Lib.Extensions;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser.Parsers.FormatBuilder;
using INPUT.Lib.CalreroParser.Utilities;

namespace INPUT.Lib.CalreroParser.Parsers.OMC;

public partial class OmcAggregate : IAggregateFormat, IDirectoryFormat
{
	/// <summary>
	/// Validate requires this pattern and Identifier2 in each .omc. Identifier2 is checked with an
	/// extra argument of 109.
	/// </summary>
	private static ReadOnlyMemory<byte> Identifier1 { get; } = "chnk"u8.ToArray();
	private static ReadOnlyMemory<byte> Identifier2 { get; } = "smpl"u8.ToArray();

	private IFileFormatCollection formatCollection;
	private IFrameProcessor frameProcessor;

	public OmcAggregate(IFileFormatCollection formatCollection, IFrameProcessor frameProcessor)
	{
		this.formatCollection = formatCollection;
		this.frameProcessor = frameProcessor;
		Name = "OMC";
	}

	public string Name { get; }

	public bool Supports(BaseFileInputNodeData nodeData)
	{
		// Supports only OMC aggregates that list at least one related file.
		if (nodeData?.AggregateInfo is { MediaType: AggregateMediaType.OMC, RelatedFiles: not null } aggregate)
		{
			return aggregate.RelatedFiles.Count != 0;
		}

		return false;
	}

	public IEnumerable<AggregatedFileInfo> Aggregate(DirectoryInfo directory)
	{
		if (File.Exists(Path.Combine(directory.FullName, "cameras.json")))
		{
			// The stream folders are sorted by name. Only segment folders whose names pass
			// MediaSegmentFolderRegex are searched for .omc files. The whole query runs before
			// anything is yielded, and one passing file is enough to yield a single aggregate.
			if (directory.EnumerateDirectories("videostore")
				.SelectMany(v => v.EnumerateDirectories())
				.OrderBy(d => d.Name)
				.ToList()
				.SelectMany(v => v.EnumerateDirectories("default"))
				.SelectMany(d => d.EnumerateDirectories("media"))
				.SelectMany(m => m.EnumerateDirectories()
					.Where(seg => MediaSegmentFolderRegex().IsMatch(seg.Name)))
				.SelectMany(seg => seg.Search("*.omc"))
				.Select(Aggregate)
				.OfType<AggregatedFileInfo>().ToList() is { Count: > 0 })
			{
				yield return new AggregatedFileInfo(directory.FullName, AggregateMediaType.OMC, []);
			}
		}
	}

	/// <summary>
	/// Matches exactly eight hex digits in either case. For example, "0a1B2c3D" matches, but
	/// "0a1b2c3" and "0a1b2c3g" do not.
	/// </summary>
	[GeneratedRegex(@"^[0-9a-f]{8}$", RegexOptions.IgnoreCase)]
	private static partial Regex MediaSegmentFolderRegex();

	public AggregatedFileInfo? Aggregate(FileInfo mediafile)
	{
		bool Validate(FileInfo file)
		{
			using var stream = file.OpenRead();
			return stream.MatchesPattern(Identifier1)
				&& stream.MatchesPattern(Identifier2, 109);
		}

		// For media/<segment>/x.omc, this walks up through the segment and media folders to
		// default, where the index folder is expected.
		if (mediafile.Directory?.Parent?.Parent is not { } parent)
		{
			return null;
		}

		var indexDirectory = new DirectoryInfo(Path.Combine(parent.FullName, "index"));
		var index = indexDirectory.Exists
			? indexDirectory.Search("*.omi").FirstOrDefault()
			: null;

		// The .omc is opened for its signature check only after an index file has been found.
		if (!IsExistingFile(index) || !Validate(mediafile))
		{
			return null;
		}

		// The related list holds only the media file itself, and only if it still exists.
		return Aggregate(mediafile, new[] { mediafile }.Where(IsExistingFile));
	}

	internal static bool IsExistingFile([NotNullWhen(true)] FileInfo? file)
		=> file != null && file.Exists;

	private static AggregatedFileInfo Aggregate(FileSystemInfo source, IEnumerable<FileInfo> related)
		=> new(
			source.FullName,
			AggregateMediaType.OMC,
			related.Select(x => new RelatedPath(x.FullName)));

	public async Task<CalreroParseResult> Parse(BaseFileInputNodeData nodeData, FormatCarvingOptions options)
	{
		if (nodeData?.AggregateInfo is not { MediaType: AggregateMediaType.OMC, RelatedFiles: { Count: > 0 } aggregate })
		{
			throw new ArgumentException($"The node data is not a {Name} aggregate.", nameof(nodeData));
		}

		if (formatCollection.GetNamedFormat("omc_smpl") is not { } format)
		{
			throw new InvalidOperationException("Could not find omc_smpl.aceformat.");
		}

		var segments = new List<CalreroParsedSegment>();
		// The base folder is taken from the related path named cameras.json. If no such path
		// exists, GetDirectoryName returns null and the DirectoryInfo constructor throws.
		var baseDirectory = new DirectoryInfo(Path.GetDirectoryName(aggregate.FirstOrDefault(p => Path.GetFileName(p.Path) == "cameras.json")?.Path)!);
		var camerasJson = baseDirectory.Search("cameras.json").FirstOrDefault();
		// Each stream folder yields at most one segment, and these folders are not sorted as they
		// are in Aggregate.
		foreach (var videostore in baseDirectory.EnumerateDirectories("videostore", SearchOption.TopDirectoryOnly).SelectMany(v => v.EnumerateDirectories()).ToList())
		{
			var media = new DirectoryInfo(Path.Combine(videostore.FullName, "default", "media"));
			// Only the first matching segment folder and the first .omc inside it are parsed.
			// GetDirectories throws if the media folder is missing.
			var segment = media.GetDirectories()
				.FirstOrDefault(d => MediaSegmentFolderRegex().IsMatch(d.Name));
			var omc = segment?.EnumerateFiles("*.omc", SearchOption.TopDirectoryOnly).FirstOrDefault();

			var omi = videostore.Search("default/index/*.omi").FirstOrDefault();
			if (omc is { Exists: true } && omi is { Exists: true })
			{
				var output = options.TemporaryDirectory.NewRandomFile();
				using var outputStream = output.Create();
				using var readStream = omc.OpenRead();
				var frames = frameProcessor.Process(readStream, format, options.Cancellation)
					.ToList();
				// A null index leaves every frame's timestamp unchanged.
				var index = OmcIndex.Parse(omi, frames);
				for (int i = 0; i < frames.Count; i++)
				{
					// The frame's offset is looked up among the index's clock keys.
					if (index is not null &&
						frames[i].OriginalOffset is { } key &&
						index.TryGetValue(key, out var value))
					{
						frames[i].Timestamp = value;
					}

					// The insert bytes go first, then FrameLength bytes copied from StartOfVideo.
					// Both values must be set, or .Value throws.
					frames[i].WriteInsertBytes(readStream, outputStream);
					readStream.CopyTo(outputStream, frames[i].StartOfVideo!.Value, frames[i].FrameLength!.Value);
				}

				var parsedSegment = new CalreroParsedSegment()
				{
					FileLocation = output.FullName,
					SegmentType = CalreroParsedSegmentType.Video,
					ChannelName = GetChannelName(videostore.Name, camerasJson),
					Frames = frames,
				};

				segments.Add(parsedSegment);
			}
		}

		// Success is reported even when no stream produced a segment.
		return new CalreroParseResult(nodeData.FilePath)
		{
			Status = CalreroParseResult.ParseResultStatus.Success,
			ParsedSegments = segments,
		};
	}

	/// <summary>
	/// Reopens and parses cameras.json on every call. It expects a root "content" array whose items
	/// have "id" and "name", and GetProperty throws if one is missing. Ids are compared ignoring
	/// case, so folder "CAM01" matches id "cam01".
	/// </summary>
	private static string? GetChannelName(string streamFolderName, FileInfo? camerasJson)
	{
		if (camerasJson == null)
		{
			return null;
		}

		using var stream = camerasJson.OpenRead();
		using var json = JsonDocument.Parse(stream);
		var content = json.RootElement.GetProperty("content");

		foreach (var camera in content.EnumerateArray())
		{
			if (string.Equals(camera.GetProperty("id").GetString(), streamFolderName, StringComparison.OrdinalIgnoreCase))
			{
				return camera.GetProperty("name").GetString();
			}
		}

		return null;
	}
}
