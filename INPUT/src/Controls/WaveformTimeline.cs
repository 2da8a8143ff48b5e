using System.Windows.Controls;

namespace INPUT.Controls;

/// <summary>
/// Timeline strip under the interrogate transport controls that hosts the audio waveform.
/// </summary>
public class WaveformTimeline : Control
{
}
