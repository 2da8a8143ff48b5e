/*
 * Protobuf-serializable frame record that carries one parsed frame. FromFrameRef copies a parsed
 * frame reference into it, and Empty serves as an end-of-results sentinel that IsEmpty detects
 * through value equality.
 */
using Norderio.Ffmpeg.Parsing;
using Norderio.Ffmpeg.Util;

using ProtoBuf;

namespace INPUT.Lib.Indexing.Remote;

[ProtoContract]
public struct IndexFrame : IEquatable<IndexFrame>
{
	[ProtoMember(1)]
	public int PictureNumber { get; init; }

	[ProtoMember(2)]
	public long PacketPosition { get; init; }

	[ProtoMember(3)]
	public double AdjustedTimePosition { get; init; }

	[ProtoMember(4)]
	public long Pts { get; init; }

	[ProtoMember(5)]
	public string FrameType { get; set; }

	[ProtoMember(6)]
	public int StreamIndex { get; set; }

	[ProtoMember(7)]
	public bool? IsKeyFrameOverride { get; set; }

	public readonly bool IsKeyFrame
	{
		get
		{
			// An explicit override wins; otherwise only picture type "I", in any letter case,
			// counts as a key frame.
			return IsKeyFrameOverride ?? string.Equals(FrameType, "I", StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Equality ignores IsKeyFrameOverride and Duration, so any frame matching Empty on the
	/// compared fields counts as empty.
	/// </summary>
	public readonly bool IsEmpty => this == Empty;

	/// <summary>
	/// These three properties have no ProtoMember attribute, so protobuf-net does not carry them
	/// across serialization.
	/// </summary>
	public long PacketSize { get; init; }
	public long PacketDuration { get; init; }
	public TimeSpan Duration { get; init; }

	public static IndexFrame FromFrameRef(FrameRef frameRef, bool treatUnknownAsKeyFrame)
	{
		var returnValue = new IndexFrame
		{
			PictureNumber = frameRef.PictureNumber,
			StreamIndex = frameRef.StreamIndex,
			FrameType = frameRef.PictureType(),
			Pts = frameRef.Pts,
			PacketPosition = frameRef.PacketPosition,
			PacketDuration = frameRef.PacketDuration,
			PacketSize = frameRef.PacketSize,
			AdjustedTimePosition = frameRef.AdjustedTimePosition,
			Duration = frameRef.Duration,
		};

		// With the flag set, a frame whose type is PictureType.None is marked as a key frame and
		// its type is shown as "?". Other frames keep their parsed type.
		if (treatUnknownAsKeyFrame)
		{
			if (frameRef.FrameType == PictureType.None)
			{
				returnValue.IsKeyFrameOverride = true;
				returnValue.FrameType = "?";
			}
		}

		return returnValue;
	}

	public override readonly bool Equals(object? obj)
	{
		return obj is IndexFrame other && Equals(other);
	}

	public readonly bool Equals(IndexFrame other)
	{
		return PictureNumber == other.PictureNumber
			&& PacketPosition == other.PacketPosition
			&& AdjustedTimePosition == other.AdjustedTimePosition
			&& Pts == other.Pts
			&& FrameType == other.FrameType
			&& StreamIndex == other.StreamIndex
			&& PacketSize == other.PacketSize
			&& PacketDuration == other.PacketDuration;
	}

	public override readonly int GetHashCode()
	{
		return HashCode.Combine(PictureNumber, PacketPosition, AdjustedTimePosition, Pts, FrameType, StreamIndex, PacketSize, PacketDuration);
	}

	public static bool operator ==(IndexFrame left, IndexFrame right) => left.Equals(right);

	public static bool operator !=(IndexFrame left, IndexFrame right) => !(left == right);


	/// <summary>
	/// StreamIndex, PacketSize and PacketDuration stay 0 here, so a frame must also have 0 in each
	/// of them to compare equal to this sentinel.
	/// </summary>
	public static IndexFrame Empty { get; } = new IndexFrame 
	{ 
		PictureNumber = -1,
		PacketPosition = -1,
		AdjustedTimePosition = -1,
		Pts = -1,
		FrameType = "EMPTY"
	};

}
