/*
 * Lightboard format versions, with None at 0 as the default.
 */
using CommunityToolkit.Mvvm.Input;
using System.Windows;

namespace INPUT.ViewModels.VfrLightboard;

public enum LightboardVersion
{
    None,
    V1,
    V2
}
