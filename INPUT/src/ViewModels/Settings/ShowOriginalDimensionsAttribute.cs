using System;

namespace INPUT.ViewModels.Settings;

/// <summary>
///     Indicates whether the original dimensions of the image should be shown in the settings UI. Only applicable to
///     <see cref="ImageSetting" /> decorated properties.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal class ShowOriginalDimensionsAttribute : Attribute
{
    public static ShowOriginalDimensionsAttribute Default { get; } = new ShowOriginalDimensionsAttribute();


    /// <summary>
    /// With no fields, every instance equals Default, so this always returns true.
    /// </summary>
    public override bool IsDefaultAttribute()
    {
        return Equals(Default);
    }
}
