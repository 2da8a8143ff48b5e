/*
 * Represents one lightboard light whose state is unset, on or off, with a display name built from
 * its kind and index.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace INPUT.ViewModels.VfrLightboard;

public class VfrLight : ObservableObject
{
    /// <summary>
    /// Null means never set; IsOn reads it as off, while HasValue tells unset from an explicit
    /// false and is left out of JSON.
    /// </summary>
    private bool? _IsOn = null;

    public required int Index { get; init; }
    public required LightKind Kind { get; init; }

    public string Name => Kind switch
    {
        LightKind.Reference => $"{Index}",
        LightKind.Interval => $"P-{Index}",
        LightKind.Revolution => $"Rev {Index}",
        _ => string.Empty,
    };

    public bool IsOn
    {
        get => _IsOn ?? false;
        set => SetProperty(ref _IsOn, value);
    }

    [JsonIgnore]
    public bool HasValue => _IsOn is not null;
}
