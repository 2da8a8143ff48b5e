using Norderio.Ffmpeg.Models;
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.NodeData.Audio;

/// <summary>
/// Represents an audio spectrum visualization, displaying the distribution of a signal's frequency
/// components (the various frequencies that the audio emits).
/// </summary>
[Localization(LocalizationKey.AudioVisualization_Spectrum_Text)]
public record AudioSpectrumVisualization : AudioVisualizationBase
{
	/// <summary>
	/// Defaults to Colorized when no ColorMode is given in an initializer; the explicit backing
	/// field keeps that default while the property stays init-only.
	/// </summary>
	private readonly ColorMode _colorMode = ColorMode.Colorized;

	/// <summary>
	/// Gets a value representing the color mode to use with the filter.
	/// </summary>
	public ColorMode ColorMode
	{
		get => _colorMode;
		init => _colorMode = value;
	}

	/// <inheritdoc />
	public override Size DefaultSize(bool singleImage) => !singleImage ? new Size(640, 512) : new Size(4096, 2048);
}
