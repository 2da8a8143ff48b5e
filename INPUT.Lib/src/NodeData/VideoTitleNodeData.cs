/*
 * Holds title-card settings for a node whose output type matches its source. The object and
 * INodeData overloads both funnel into the typed Equals, which checks the base data and then all
 * ten title properties; the hash and the operators follow the same path.
 */
using Norderio.Ffmpeg.Filters;
using Norderio.Ffmpeg.Models;

namespace INPUT.Lib.NodeData;

public class VideoTitleNodeData(object source)
	: BaseNodeData(source, NodeDataTypes.SameAsSource), IEquatable<VideoTitleNodeData>
{
	/// <summary>
	/// Defaults give a three-second, 14-point white-on-black title placed before the video with no
	/// fades, and Text starts empty rather than null.
	/// </summary>
	public TimeSpan Duration { get; init; } = TimeSpan.FromSeconds(3);
	public string FontName { get; init; } = "Arial";
	public int FontSize { get; init; } = 14;
	public Color Foreground { get; init; } = Color.White;
	public Color Background { get; init; } = Color.Black;
	public string Text { get; init; } = string.Empty;
	public SubtitleAlignment Position { get; init; }
	public bool IsPlacedBefore { get; init; } = true;
	public bool FadeIn { get; init; } = false;
	public bool FadeOut { get; init; } = false;
	/// <summary>
	/// A null or non-title argument becomes null through the as cast, so the typed overload returns
	/// false.
	/// </summary>
	public override bool Equals(object? obj) => Equals(obj as VideoTitleNodeData);
	
    public override bool Equals(INodeData? other) => other is VideoTitleNodeData x && Equals(x);
	
    public bool Equals(VideoTitleNodeData? other)
		=> other is not null
		&& base.Equals(other)
		&& Duration == other.Duration
		&& FontName == other.FontName
		&& FontSize == other.FontSize
		&& Foreground == other.Foreground
		&& Background == other.Background
		&& Text == other.Text
		&& Position == other.Position
		&& IsPlacedBefore == other.IsPlacedBefore
		&& FadeIn == other.FadeIn
		&& FadeOut == other.FadeOut;

    public override int GetHashCode()
	{
		var hash = new HashCode();
		hash.Add(base.GetHashCode());
		hash.Add(Source);
		hash.Add(OutputTypes);
		hash.Add(Duration);
		hash.Add(FontName);
		hash.Add(FontSize);
		hash.Add(Foreground);
		hash.Add(Background);
		hash.Add(Text);
		hash.Add(Position);
		hash.Add(IsPlacedBefore);
		hash.Add(FadeIn);
		hash.Add(FadeOut);
		return hash.ToHashCode();
	}

    /// <summary>
    /// EqualityComparer.Default handles null operands and otherwise calls the typed Equals through
    /// IEquatable, so two nulls compare equal.
    /// </summary>
    public static bool operator ==(VideoTitleNodeData left, VideoTitleNodeData right) => EqualityComparer<VideoTitleNodeData>.Default.Equals(left, right);
	public static bool operator !=(VideoTitleNodeData left, VideoTitleNodeData right) => !(left == right);
}
