/*
 * Holds one numbered stream's level-one offsets and the frames that GetFrames finds by walking
 * three levels of offset tables. Each level-one location is read as 480 bytes of big-endian 32-bit
 * offsets, and its non-zero values become level-two locations. Each level-two location holds
 * frameSizeCount consecutive 480-byte tables giving level-three locations. Each level-three
 * location is decoded by FrameChunkMetadata.
 */
using System.Buffers.Binary;
using CommunityToolkit.HighPerformance.Buffers;

namespace INPUT.Lib.CalreroParser.Parsers.EXEUI;

public class StreamHeader
{
	private const int LevelTwoSize = 480;

	public StreamHeader(int streamNumber, List<long> locations)
	{
		StreamNumber       = streamNumber;
		Locations          = [.. locations];
		LevelTwoLocations  = [];
		LevelThreeLocations = [];
		_Frames            = [];
		ChannelName        = string.Empty;
	}

	public int StreamNumber { get; }

	public IReadOnlyList<long> Locations { get; }

	private List<long> LevelTwoLocations { get; }

	private List<long> LevelThreeLocations { get; }

	private readonly List<CalreroParsedFrame> _Frames;

	public IReadOnlyList<CalreroParsedFrame> Frames => _Frames;

	public string ChannelName { get; set; }

	public void GetFrames(Stream fs, int frameSizeCount, CancellationToken cancellationToken = default)
	{
		Span<byte> twoBytes = stackalloc byte[4];

		foreach (var location in Locations)
		{
			cancellationToken.ThrowIfCancellationRequested();
			_ = fs.Seek(location, SeekOrigin.Begin);
			var stop = fs.Position + LevelTwoSize;

			while (fs.Position < stop)
			{
				var lv = BinaryPrimitives.ReadUInt32BigEndian(twoBytes[..fs.Read(twoBytes)]);

				if (lv > 0)
				{
					LevelTwoLocations.Add(lv);
				}
			}
		}

		foreach (var location in LevelTwoLocations)
		{
			cancellationToken.ThrowIfCancellationRequested();
			_ = fs.Seek(location, SeekOrigin.Begin);

			for (var i = 0; i < frameSizeCount; i++)
			{
				var stop = fs.Position + LevelTwoSize;

				while (fs.Position < stop)
				{
					var lv = BinaryPrimitives.ReadUInt32BigEndian(twoBytes[..fs.Read(twoBytes)]);

					if (lv > 0)
					{
						LevelThreeLocations.Add(lv);
					}
				}
			}
		}

		// Chunk buffer of 480 bytes for one size and 536 otherwise, rented from a pool and
		// returned on dispose; near end of file only the bytes actually read are decoded.
		using var owner = SpanOwner<byte>.Allocate(frameSizeCount == 1 ? LevelTwoSize : LevelTwoSize + 56);

		foreach (var location in LevelThreeLocations)
		{
			cancellationToken.ThrowIfCancellationRequested();
			_ = fs.Seek(location, SeekOrigin.Begin);
			var read   = owner.Span[..fs.Read(owner.Span)];
			var chunks = new FrameChunkMetadata(read, frameSizeCount);
			_Frames.AddRange(chunks.ParsedFrames);
		}
	}
}
