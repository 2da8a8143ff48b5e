using CommunityToolkit.Mvvm.ComponentModel;

namespace INPUT.ViewModels.VfrLightboard;

/// <summary>
/// Progress of loading a video into the lightboard, from 0 to 1.
/// </summary>
public class VfrLoadingProgress : ObservableObject
{
    private double _Value;

    public double Value
    {
        get => _Value;
        set => SetProperty(ref _Value, value);
    }
}
