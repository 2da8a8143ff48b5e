namespace INPUT.Lib.Models;

/// <summary>
/// Represents the container format of a media file.
/// </summary>
public class ExportableFormat
{
	/// <summary>
	/// Gets the duration of the media file in seconds.
	/// </summary>
	public float Duration { get; init; } = -1f;

    /// <summary>
    /// Empty constructor.
    /// </summary>
    public ExportableFormat()
    {
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="ExportableFormat"/> class.
	/// </summary>
	/// <param name="format"></param>
	/// <param name="streamCount"></param>
	/// <param name="md5Hash"></param>
	internal ExportableFormat(Format format, int streamCount, string md5Hash)
	{
		// A null format leaves FileName null, Size 0 and Duration -1, matching the defaults for
		// unknown values.
		FileName = format?.FileName;
		StreamCount = streamCount;
		Size = format?.Size ?? 0;
		FileHash = md5Hash;
		Duration = (float)(format?.Duration ?? -1);
	}

	/// <summary>
	/// Gets or sets the full path of the file.
	/// </summary>
	public string FileName { get; set; }

	/// <summary>
	/// Gets or sets the number of streams in the file.
	/// </summary>
	public int StreamCount { get; set; }

	/// <summary>
	/// Gets or sets the size of the file in bytes.
	/// </summary>
	public long Size { get; set; }

	/// <summary>
	/// Gets or sets the MD5 hash of the file.
	/// </summary>
	public string FileHash { get; set; }
}
