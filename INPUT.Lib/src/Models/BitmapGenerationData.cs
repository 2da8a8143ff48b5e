using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace INPUT.Lib.Models;

#pragma warning disable IDE1006

/// <summary>
/// Needed to deserialize old projects because SourceFrame is a ref to this.
/// </summary>
[Obsolete("We need this to deserialize old projects because SourceFrame is a ref to this.")]
[JsonObject(MemberSerialization.OptIn)]
public class BitmapGenerationData
{
	/// <summary>
	/// The file path for the video file for this BitmapGenerationData which this Frame resides in.
	/// </summary>
	[JsonProperty]
	public string VideoFilePath { get; private set; }

	/// <summary>
	/// The amount of frames from the previous key frame
	/// </summary>
	[JsonProperty]
	public int DistanceFromKeyFrame { get; private set; }

	/// <summary>
	/// The image format that this frame was exported to
	/// </summary>
	[JsonProperty]
	public string Format { get; private set; }

	/// <summary>
	/// The previous key frame that serves as a base for the rest of the frames
	/// </summary>
	[JsonProperty]
	public string KeyFrameSeekPosition { get; private set; }

	/// <summary>
	/// Stream Index for the export of this frame
	/// </summary>
	[JsonProperty]
	public int StreamIndex { get; private set; }

	/// <summary>
	/// The frame reference for this BitmapGenerationData.
	/// </summary>
	[JsonProperty]
	public Framing.Frame? Frame { get; private set; }

	/// <summary>
	/// The path to the source video file this BitmapGenerationData was created from.
	/// </summary>
	[JsonProperty]
	public string SourceVideoFilePath { get; private set; }

	/// <summary>
	/// Private parameterless constructor lets Json.NET build the object and fill the private
	/// setters from old project files.
	/// </summary>
	[JsonConstructor]
	private BitmapGenerationData()
	{

	}
}
