using System.Linq;
using System.Runtime.Serialization;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;

namespace INPUT.Lib.Models;

/// <summary>
/// Provides simplified access to file stream properties obtained via FFmpeg.
/// </summary>
[DataContract]
public class FfmpegMetadata : IEquatable<FfmpegMetadata>
{
	/// <summary>
	/// Gets or sets the stream format.
	/// </summary>
	[DataMember]
	public Format Format { get; set; }

	/// <summary>
	/// Gets or sets the streams.
	/// </summary>
	[DataMember]
	public List<Stream> Streams { get; set; }

	/// <summary>
	/// Gets a value what seekmode to use to seek files.
	/// </summary>
	public SeekMode SeekMode
	{
		// Unknown when there is no Format; a known duration allows default seeking, otherwise
		// seeking falls back to key frames.
		get
		{
			var seekMode = SeekMode.Unknown;

			if (Format is not null)
			{
				// seekmode with default is faster but is not reliable for all input files for generating thumbnails etc.
				seekMode = Format.Duration != null ? SeekMode.Time : SeekMode.Bytes;
			}

			return seekMode;
		}
    }

    /// <summary>
    /// Gets or sets a flag that indicates if this file were merged, merging multiple metatdatas together in time.
    /// On Demand.
    /// </summary>
    public MergedSyncWarning MergedSyncWarning { get; set; }

	/// <summary>
	/// The force input codec that was specified by the user when loading the file.
	/// </summary>
	/// <value>The loaded with.</value>
	[DataMember]
	public ForceInputCodec LoadedWithCodec { get; set; }

	/// <summary>
	/// The force input codec that was used to do a second ffmpegParameters.Init when running in automatic detection codec tree mode.
	/// This value is only populated if this file were able to be processed using a specific codec.
	/// </summary>
	/// <value>The processed with.</value>
	[DataMember]
	public ForceInputCodec ProcessedWithCodec { get; set; }

	/// <summary>
	/// Gets or sets the binary url of FFmpeg to download in order to probe this file, if any.
	/// </summary>
	/// <value>The FFMPEG URL.</value>
	[DataMember]
	public string FfmpegUrl { get; set; }

	/// <summary>
	/// Gets the Skip Initial Bytes, if any.
	/// </summary>
	/// <value>The skip initial bytes.</value>
	public long SkipInitialBytes { get; set; }

	/// <summary>
	/// The last playback position (seconds) the player was sent to, so a reload can restore it.
	/// </summary>
	public double? Position { get; set; }

	/// <summary>
	/// The md5 hash for this file
	/// </summary>
	public string Md5Hash { get; set; }

	/// <summary>
	/// The sha256 hash for this file, C2PA
	/// </summary>
	public string Sha256Hash { get; set; }

	/// <summary>
	/// Calculates a new effective codec.
	/// </summary>
	public ForceInputCodec EffectiveCodec => LoadedWithCodec != ForceInputCodec.Auto ? LoadedWithCodec : ProcessedWithCodec;

	/// <summary>
	/// If the user somehow has not specified a particular codec ahead of time we can try to detect the file type here.
	/// </summary>
	[IgnoreDataMember]
	public ForceInputCodec AutoDetectedCodec
	{
		get
		{
			var formatName = Format?.FormatName?.ToLowerInvariant();

			// A user-chosen codec always wins; otherwise the first enum value whose text occurs in
			// the lower-cased format name is picked, and with no match the enum default is
			// returned.
			return LoadedWithCodec != ForceInputCodec.Auto || string.IsNullOrWhiteSpace(formatName)
				? LoadedWithCodec
				: Enum.GetValues<ForceInputCodec>()
					.Select(@enum => new { @enum, enumValue = @enum.GetValue() })
					.Where(a => a.enumValue is not null && formatName?.Contains(a.enumValue, StringComparison.Ordinal) is true)
					.Select(a => a.@enum)
					.FirstOrDefault();
		}
	}

	/// <inheritdoc />
	public bool Equals(FfmpegMetadata other)
	{
		if (other is null)
		{
			return false;
		}

		if (ReferenceEquals(this, other))
		{
			return true;
		}

		// Only format, streams and the two codecs count toward equality; hashes, URL, skip bytes
		// and merge warning are ignored.
		return Equals(Format, other.Format) && AreStreamsEqual(Streams, other.Streams) && LoadedWithCodec == other.LoadedWithCodec && ProcessedWithCodec == other.ProcessedWithCodec;
	}

	/// <summary>
	/// Determines whether the specified object is equal to this instance.
	/// </summary>
	/// <param name="obj">The object to compare with this instance.</param>
	/// <returns>
	///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(object obj)
	{
		if (obj is null)
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		// Exact type match, so an instance of a derived type never equals a base instance.
		if (obj.GetType() != GetType())
		{
			return false;
		}

		return Equals((FfmpegMetadata)obj);
	}

	/// <inheritdoc />
	public override int GetHashCode() => (Format?.GetHashCode() ?? 0) ^ (397 * (Streams?.Aggregate(17, (h, s) => unchecked((h * 31) + (s?.GetHashCode() ?? 0))) ?? 0)) ^ (397 * (int)LoadedWithCodec) ^ (397 * (int)ProcessedWithCodec);

	/// <summary>
	/// Two null lists compare equal, one null list does not, and otherwise streams must match in
	/// the same order.
	/// </summary>
	private static bool AreStreamsEqual(IList<Stream> streamsA, IList<Stream> streamsB) => ReferenceEquals(streamsA, streamsB) || streamsA is not null && streamsB is not null && streamsA.SequenceEqual(streamsB);
}
