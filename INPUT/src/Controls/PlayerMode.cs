/*
 * The two player modes, Time and Percentage, that IWaveformPlayer reports through Mode.
 */
namespace INPUT.Controls;

public enum PlayerMode
{
    Time,
    Percentage
}
