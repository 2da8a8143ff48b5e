using Norderio.Ffmpeg.Models;

namespace INPUT.Lib.NodeData.Audio;

public abstract record AudioVisualizationBase : INodeData
{
	/// <summary>
	/// Gets the default size that the visualization should have for
	/// the given audio output.
	/// </summary>
	/// <param name="singleImage">
	/// Indicates if the audio output is a single image.
	/// </param>
	/// <returns>
	/// A <see cref="Size"/> struct containing the default size for the
	/// visualization.
	/// </returns>
	public abstract Size DefaultSize(bool singleImage);

	public object? Source { get; init; }

	/// <summary>
	/// Record equality here covers only Source and the runtime type, plus whatever members a
	/// derived record declares.
	/// </summary>
	public bool Equals(INodeData? other) => other is AudioVisualizationBase x && Equals(x);
}
