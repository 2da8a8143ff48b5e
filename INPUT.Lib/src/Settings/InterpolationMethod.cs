/*
 * Interpolation methods, each tagged with a localization key for its display text.
 */
using INPUT.Lib.Localization;
using INPUT.Lib.Properties;

namespace INPUT.Lib.Settings;

/// <summary>
/// Values are explicit and non-contiguous, so reordering members leaves each number unchanged.
/// </summary>
public enum InterpolationMethod
{
    [Localization.Localization(LocalizationKey.InterpolationMethod_Bilinear_Enum_Text)]
    Bilinear = 2,

    [Localization.Localization(LocalizationKey.InterpolationMethod_Bicubic_Enum_Text)]
    Bicubic = 3,

    [Localization.Localization(LocalizationKey.InterpolationMethod_NearestNeighbor_Enum_Text)]
    NearestNeighbor = 5
}
