using Norderio.Ffmpeg.Models;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData.Audio;

/// <summary>
/// Represents an audio waves graph.
/// </summary>
[Localization(LocalizationKey.AudioVisualization_Waves_Text)]
public record AudioWavesVisualization : AudioVisualizationBase
{
	/// <inheritdoc />
	public override Size DefaultSize(bool singleImage) => new(600, 240);
}
