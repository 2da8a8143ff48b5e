using System.Diagnostics.CodeAnalysis;

namespace INPUT.Lib.ComponentModel;


/// <summary>Specifies that a Property in RemoteConfig allow the unset value. Ex: the HttpPort, When this is unset, no port is created for the listener.</summary>
[AttributeUsage(AttributeTargets.Property)]
[SuppressMessage("Major Code Smell", "S2094:Classes should not be empty", Justification = "We need to be able to initiate this even if no values are passed")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "We need to be able to initiate this even if no values are passed")]
public class AllowUnsetAttribute
    : Attribute
{
    public AllowUnsetAttribute(object? value, string description)
    {
        Value = value;
        Description = description;
    }


    /// <summary>
    /// Gives the default instance: no unset value and an empty description.
    /// </summary>
    public AllowUnsetAttribute()
        : this(value: null, description: string.Empty)
    {
    }


    /// <summary>
    /// Shared instance that IsDefaultAttribute compares against.
    /// </summary>
    public static AllowUnsetAttribute Default { get; } = new AllowUnsetAttribute();


    public object? Value { get; set; }


    public string Description { get; set; }


    /// <summary>
    /// Attribute.Equals compares field values, so any instance built with no arguments counts as
    /// the default.
    /// </summary>
    public override bool IsDefaultAttribute()
    {
        return Equals(Default);
    }
}


/// <summary>Specifies that a Property is disabled.</summary>
[AttributeUsage(AttributeTargets.Property)]
[SuppressMessage("Major Code Smell", "S2094:Classes should not be empty", Justification = "We need to be able to initiate this even if no values are passed")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "We need to be able to initiate this even if no values are passed")]
public class DisabledAttribute
    : Attribute
{
    public DisabledAttribute()
    {
        // Empty
    }
}


/// <summary>Specifies that a Property has no preset sizes. Ex: RemoteConfig Window Size.</summary>
[AttributeUsage(AttributeTargets.Property)]
[SuppressMessage("Major Code Smell", "S2094:Classes should not be empty", Justification = "We need to be able to initiate this even if no values are passed")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "We need to be able to initiate this even if no values are passed")]
public class NoPresetSizesAttribute
    : Attribute
{
    public NoPresetSizesAttribute()
    {
        // Empty
    }
}


/// <summary>Specifies the assembly release date.</summary>
[AttributeUsage(AttributeTargets.Assembly)]
public class ReleaseDateAttribute
    : Attribute
{
    public ReleaseDateAttribute(string date)
    {
        ReleaseDate = DateTimeOffset.Parse(input: date, formatProvider: System.Globalization.CultureInfo.InvariantCulture);
    }


    public DateTimeOffset ReleaseDate { get; }
}


/// <summary>Specifies that a Property in has an preview image. Ex; RemoteConfig Background Picture Path, changes surface background image.</summary>
[AttributeUsage(AttributeTargets.Property)]
[SuppressMessage("Major Code Smell", "S2094:Classes should not be empty", Justification = "We need to be able to initiate this even if no values are passed")]
[SuppressMessage("Minor Code Smell", "S1133:Deprecated code should be removed", Justification = "We need to be able to initiate this even if no values are passed")]
public class UpdatesPreviewImageAttribute
    : Attribute
{
    public UpdatesPreviewImageAttribute()
    {
        // Empty
    }
}
