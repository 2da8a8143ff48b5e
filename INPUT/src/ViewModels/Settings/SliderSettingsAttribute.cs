/*
 * Marks a property with the tick spacing for a slider and whether the slider snaps to ticks,
 * stored as given.
 */
using System;

namespace INPUT.ViewModels.Settings
{
    [AttributeUsage(AttributeTargets.Property)]
    class SliderSettingsAttribute : Attribute
    {
        public double TickFrequency { get; set; }
        public bool SnapToTick { get; set; }

        public SliderSettingsAttribute(double tickFrequency, bool snapToTick)
        {
            TickFrequency = tickFrequency;
            SnapToTick = snapToTick;
        }
    }
}
