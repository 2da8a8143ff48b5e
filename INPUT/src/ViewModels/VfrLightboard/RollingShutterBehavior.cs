/*
 * Rolling shutter scan directions with localized labels: top-down, bottom-up, left-right and
 * right-left, plus indeterminate and automatic. TopDown is 0, so it is the enum's default value.
 */
using INPUT.Localization;
using INPUT.Properties;

namespace INPUT.ViewModels.VfrLightboard;

public enum RollingShutterBehavior
{
    [Localization(LocalizationKey.RollingShutter_TopDown)]
    TopDown,

    [Localization(LocalizationKey.RollingShutter_BottomTop)]
    BottomUp,

    [Localization(LocalizationKey.RollingShutter_LeftRight)]
    LeftToRight,

    [Localization(LocalizationKey.RollingShutter_RightLeft)]
    RightToLeft,

    [Localization(LocalizationKey.RollingShutter_Indeterminate)]
    Indeterminate,

    [Localization(LocalizationKey.RollingShutter_Automatic)]
    Automatic
}
