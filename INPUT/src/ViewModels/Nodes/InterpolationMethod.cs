/*
 * Interpolation methods with localized labels and the explicit values 2, 3 and 5. No member has
 * the value 0, so default(InterpolationMethod) is not a named value.
 */
using INPUT.Properties;

namespace INPUT.ViewModels.Nodes;

public enum InterpolationMethod
{
    [Localization.Localization(LocalizationKey.InterpolationMethod_Bilinear_Text)]
    Bilinear = 2,

    [Localization.Localization(LocalizationKey.InterpolationMethod_Bicubic_Text)]
    Bicubic = 3,

    [Localization.Localization(LocalizationKey.InterpolationMethod_NearestNeighbor_Text)]
    NearestNeighbor = 5
}
