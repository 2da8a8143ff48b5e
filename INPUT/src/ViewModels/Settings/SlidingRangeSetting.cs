/*
 * Edits a setting whose value is a Range as two slider ends, MinValue and MaxValue, within the
 * bounds Min and Max. The constructor takes the bounds from a RangeAttribute on the property, or
 * else from a LevelsRangeValidationAttribute, and keeps 0 and 100 when neither is present. It then
 * seeds both ends from the current Range. Each end is rounded to one decimal, and any change
 * revalidates all properties, so both ends are checked together as one Range. Committing builds a
 * new Range from the two ends.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;
using INPUT.Lib.Settings;
using INPUT.Properties;
using INPUT.ViewModels.Nodes;
using Range = INPUT.Lib.Settings.Range;

namespace INPUT.ViewModels.Settings
{
    public partial class SlidingRangeSetting : Setting
    {
        public SlidingRangeSetting(PropertyInfo property, object source, ILocalizer stringLocalizer) :
            base(property, source, stringLocalizer)
        {
            RangeAttribute? rangeAttribute = property.GetCustomAttribute<RangeAttribute>();
            if (rangeAttribute != null)
            {
                // RangeAttribute stores its bounds as objects, so they are converted using the
                // invariant culture.
                Min = Convert.ToDouble(rangeAttribute.Minimum, CultureInfo.InvariantCulture);
                Max = Convert.ToDouble(rangeAttribute.Maximum, CultureInfo.InvariantCulture);
            }
            else
            {
                LevelsRangeValidationAttribute? levelsRangeValidationAttribute = property.GetCustomAttribute<LevelsRangeValidationAttribute>();
                if (levelsRangeValidationAttribute != null)
                {
                    Min = levelsRangeValidationAttribute.Minimum;
                    Max = levelsRangeValidationAttribute.Maximum;
                }
            }

            // A value that is not a Range leaves both ends at their default of 0.
            if (Value is Range value)
            {
                MinValue = value.Min;
                MaxValue = value.Max;
            }
        }

        public double Min { get; } = 0;

        public double Max { get; } = 100;

        [CustomValidation(typeof(SlidingRangeSetting), nameof(ValidateRange))]
        public double MinValue
        {
            get => _MinValue;
            set
            {
                // Rounding happens before the comparison, so setting 2.04 and then 2.01 stores 2.0
                // once, and the second call raises no change.
                if (SetProperty(ref _MinValue, Math.Round(value, 1)))
                {
                    ValidateAllProperties();
                }
            }
        }

        [CustomValidation(typeof(SlidingRangeSetting), nameof(ValidateRange))]
        public double MaxValue
        {
            get => _MaxValue;
            set
            {
                if (SetProperty(ref _MaxValue, Math.Round(value, 1)))
                {
                    ValidateAllProperties();
                }
            }
        }

        public static ValidationResult? ValidateRange(double value, ValidationContext context)
        {
            var setting = (SlidingRangeSetting)context.ObjectInstance;
            return ValidateValue(new Range(setting.MinValue, setting.MaxValue), context);
        }

        protected override object GetValueToCommit() => new Range(MinValue, MaxValue);

        private double _MinValue;

        private double _MaxValue;
    }
}
