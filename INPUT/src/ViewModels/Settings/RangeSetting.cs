/*
 * Exposes slider bounds and tick options for a numeric property. They are read once in the
 * constructor from its RangeAttribute and SliderSettingsAttribute.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

using INPUT.Properties;

namespace INPUT.ViewModels.Settings;

public class RangeSetting
    : Setting
{
    public RangeSetting (PropertyInfo property, object source, ILocalizer stringLocalizer)
        : base(property, source, stringLocalizer)
    {
        var range = property.GetCustomAttribute<RangeAttribute>();
        if (range is not null)
        {
            // Invariant culture makes string bounds parse the same everywhere, so "2.5" gives 2.5.
            Min = Convert.ToDouble(range.Minimum, CultureInfo.InvariantCulture);
            Max = Convert.ToDouble(range.Maximum, CultureInfo.InvariantCulture);
        }

        var sliderSettings = property.GetCustomAttribute<SliderSettingsAttribute>();
        if (sliderSettings is not null)
        {
            TickFrequency = sliderSettings.TickFrequency;
            SnapToTick = sliderSettings.SnapToTick;
        }
    }

    /// <summary>
    /// Stays 0 without a SliderSettingsAttribute.
    /// </summary>
    public double TickFrequency
    {
        get;
    }

    public bool SnapToTick
    {
        get;
    }

    public double Min
    {
        get;
    }

    /// <summary>
    /// Without a RangeAttribute the bounds stay 0 to 100.
    /// </summary>
    public double Max
    {
        get;
    } = 100;
}
