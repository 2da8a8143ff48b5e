using System;

namespace INPUT.ViewModels.Settings;

/// <summary>
///     Indicates whether a preview of the image should be shown in the settings UI. Only applicable to
///     <see cref="ImageSetting" /> decorated properties.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
internal class ShowImagePreviewAttribute : Attribute
{
    public static ShowImagePreviewAttribute Default { get; } = new ShowImagePreviewAttribute();

    /// <summary>
    /// Attribute.Equals compares field values, so any instance of this field-less type counts as
    /// default.
    /// </summary>
    public override bool IsDefaultAttribute()
    {
        return Equals(Default);
    }
}
