/*
 * Builds one report row per decoded frame, where each property carries a localization key for its
 * label. Video and Audio both start from FromFrame's shared timing and packet fields, then copy
 * that result with their own stream-specific fields added. Stream, FrameNumber and Hash are never
 * set here, so they stay 0, 0 and null until a caller assigns them through their setters.
 */
using Norderio.Ffmpeg.Util;

using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.Excel.FrameReporting;

/// <summary>
/// Being a record struct, it gets value equality that compares every property. Two rows for the
/// same frame are only equal if the caller-set Stream, FrameNumber and Hash also match.
/// </summary>
public record struct ProbeDataRow : IEquatable<ProbeDataRow>
{
	/// <summary>
	/// The factories below set this to either "Video" or "Audio".
	/// </summary>
	[Localization(LocalizationKey.FrameAnalysis_Type)]
	public string? Type { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Stream)]
	public int Stream { get; set; }

	[Localization(LocalizationKey.FrameAnalysis_FrameNumber)]
	public int FrameNumber { get; set; }

	[Localization(LocalizationKey.FrameAnalysis_Hash)]
	public string Hash { get; set; }

	[Localization(LocalizationKey.FrameAnalysis_KeyFrame)]
	public bool KeyFrame { get; init; }

	/// <summary>
	/// The raw timestamp values are null when the frame reported long.MinValue. No code here fills
	/// the matching seconds properties.
	/// </summary>
	[Localization(LocalizationKey.FrameAnalysis_Pts)]
	public long? Pts { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Pts_Seconds)]
	public double? PtsTime { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Dts)]
	public long? Dts { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Dts_Seconds)]
	public double? DtsTime { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_BestEffort)]
	public long? BestEffort { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_BestEffort_Seconds)]
	public double? BestEffortTime { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Duration)]
	public long? Duration { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Duration_Seconds)]
	public double? DurationTime { get; init; }

	/// <summary>
	/// Position and Size are copied as given, with no long.MinValue check.
	/// </summary>
	[Localization(LocalizationKey.FrameAnalysis_Position)]
	public long Position { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Size)]
	public long Size { get; init; }

	/// <summary>
	/// Only Audio sets the fields from here down to Channels and ChannelLayout. They stay null on
	/// video rows.
	/// </summary>
	[Localization(LocalizationKey.FrameAnalysis_SampleFormat)]
    public string? SampleFormat { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_NumberOfSamples)]
    public int?    NumberOfSamples { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Channels)]
    public int?    Channels { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_ChannelLayout)]
    public string? ChannelLayout { get; init; }

	/// <summary>
	/// Only Video sets the fields from here to the end, so they stay null on audio rows.
	/// </summary>
	[Localization(LocalizationKey.FrameAnalysis_Width)]
    public int? Width { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_Height)]
    public int? Height { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_PixelFormat)]
    public string? PixelFormat { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_SampleAspectRatio)]
    public string? SampleAspectRatio { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_FrameType)]
    public string? PictureType { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_CodedPictureNumber)]
    public int? CodedPictureNumber { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_DisplayPictureNumber)]
    public int? DisplayPictureNumber { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_InterlacedFrame)]
    public bool? InterlacedFrame { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_TopFieldFirst)]
    public bool? TopFieldFirst { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_RepeatPicture)]
    public int? RepeatPicture { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_ColorRange)]
    public string? ColorRange { get; init; }

	[Localization(LocalizationKey.FrameAnalysis_ChromaLocation)]
    public string? ChromaLocation { get; init; }

    /// <summary>
    /// PictureType uses GetDisplayString, while ColorRange and ChromaLocation use ToString, so
    /// their text comes from those conversions.
    /// </summary>
    internal static ProbeDataRow Video(Frame frame) => FromFrame(frame) with
	{
		Type = "Video",
		Width = frame.Width,
		Height = frame.Height,
		PixelFormat = frame.PixelFormatName,
		PictureType = frame.PictureType.GetDisplayString(),
		InterlacedFrame = frame.IsInterlaced,
		TopFieldFirst = frame.IsTopFieldFirst,
		RepeatPicture = frame.RepeatPicture,
		ColorRange = frame.ColorRange.ToString(),
		ChromaLocation = frame.ChromaLocation.ToString(),
	};

    /// <summary>
    /// Channels and ChannelLayout both come from the frame's ChannelLayout: one is its channel
    /// count, the other its string form.
    /// </summary>
    internal static ProbeDataRow Audio(Frame frame) => FromFrame(frame) with
	{
		Type = "Audio",
		SampleFormat = frame.SampleFormatName,
		NumberOfSamples = frame.NumberSamples,
		Channels = frame.ChannelLayout.Channels,
		ChannelLayout = frame.ChannelLayout.ToString()
	};

    /// <summary>
    /// Pts, Dts, Duration and BestEffort go through ProcessValue; KeyFrame, Position and Size do
    /// not.
    /// </summary>
    private static ProbeDataRow FromFrame(Frame frame)
    {
        return new()
        {
            KeyFrame = frame.IsKeyFrame,
            Position = frame.Position,
            Size = frame.PacketSize,
            Pts = ProcessValue(frame.Pts),
            Dts = ProcessValue(frame.Dts),
            Duration = ProcessValue(frame.Duration),
            BestEffort = ProcessValue(frame.BestEffortTimestamp),
        };
    }

    /// <summary>
    /// long.MinValue becomes null and any other value passes through unchanged. For example, 0
    /// stays 0, 1500 stays 1500, and -1 stays -1.
    /// </summary>
    internal static long? ProcessValue(long value) => value switch
    {
        long.MinValue => null, // Invalid value
        _ => value,
    };
}
