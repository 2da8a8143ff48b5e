/*
 * A dialog view model for working out the offset between a DVR time and the actual time. The
 * offset is held as non-negative day, hour, minute, second and millisecond parts plus an
 * earlier/later direction. When any part or the direction actually changes,
 * SetActualDateTimeWithOffset recomputes ActualDateTime from DvrDateTime and raises a change for
 * the computed OffsetText. OffsetTimeSpan packs these parts into one signed TimeSpan and unpacks
 * it again. The two commands use it to apply a supplied span or to reset to zero.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Humanizer;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services;
using INPUT.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace INPUT.ViewModels
{
    public partial class DateTimeOffsetCalculatorViewModel :
        ResultDialog<string>
    {
        private readonly ILocalizer _StringLocalizer;
        private DateTime? _ActualDateTime;
        private DateTime? _DvrDateTime;
        private int _Days;
        private int _Hours;
        private int _Minutes;
        private int _Seconds;
        private int _MilliSeconds;
        /// <summary>
        /// Defaults to Later, so a fresh offset is added to the DVR time rather than subtracted.
        /// </summary>
        private EarlierOrLater _EarlierOrLater = EarlierOrLater.Later;

        public DateTime? DvrDateTime
        {
            get => _DvrDateTime;
            set => SetProperty(ref _DvrDateTime, value);
        }

        public DateTime? ActualDateTime
        {
            get => _ActualDateTime;
            set => SetProperty(ref _ActualDateTime, value);
        }

        public TimeSpan OffsetTimeSpan
        {
            // Builds a positive span from the stored parts, then negates it for Earlier, so the
            // sign lives only in the direction.
            get
            {
                // The TimeSpan constructor accepts parts beyond their usual range and normalizes
                // them, so Hours 25 becomes 1 day 1 hour.
                TimeSpan offset = new TimeSpan(Days, Hours, Minutes, Seconds, MilliSeconds);
                return EarlierOrLater == EarlierOrLater.Earlier ? offset.Negate() : offset;
            }
            // The parts of a negative span are themselves negative: for example, -(1 day 2 h)
            // gives Days -1 and Hours -2. The part setters store Math.Abs of each, giving 1 and 2,
            // and the sign becomes Earlier. Each part assignment recomputes ActualDateTime, and
            // the direction is set last, so the final recomputation uses the final sign. A zero
            // span yields all parts 0 and Later.
            set
            {
                Days = value.Days;
                Hours = value.Hours;
                Minutes = value.Minutes;
                Seconds = value.Seconds;
                MilliSeconds = value.Milliseconds;
                EarlierOrLater = value < TimeSpan.Zero ? EarlierOrLater.Earlier : EarlierOrLater.Later;
            }
        }

        public string OffsetText
        {
            get
            {
                TimeSpan timeSpanValue = new TimeSpan(Days, Hours, Minutes, Seconds, MilliSeconds);
                // A zero offset gives the localized identical text, whatever the direction and
                // dates are.
                if (timeSpanValue.TotalMilliseconds ==
                    0)
                {
                    return _StringLocalizer.GetString(LocalizationKey.CalculateDateTimeOffset_Identical_Text);
                }

                DateTime? dvr = DvrDateTime;
                DateTime _dvrDateTimeValue;
                DateTime _actualDateTimeValue;
                string tempVal;
                // Without both dates, only the span itself is humanized, using up to 6 units from
                // years down to milliseconds.
                if (dvr == null)
                {
                    tempVal = timeSpanValue.Humanize(6, CultureInfo.CurrentCulture, TimeUnit.Year, TimeUnit.Millisecond, null, false);
                }
                else
                {
                    _dvrDateTimeValue = dvr.GetValueOrDefault();
                    DateTime? actual = ActualDateTime;
                    if (actual == null)
                    {
                        tempVal = timeSpanValue.Humanize(6, CultureInfo.CurrentCulture, TimeUnit.Year, TimeUnit.Millisecond, null, false);
                    }
                    else
                    {
                        _actualDateTimeValue = actual.GetValueOrDefault();
                        // With both dates present, the wording comes from comparing the two date
                        // values instead of from the span alone.
                        tempVal = _dvrDateTimeValue.HumanizeOffsetRelativeTo(_actualDateTimeValue, 6, CultureInfo.CurrentCulture, null, false);
                    }
                }

                // The humanized text is wrapped in a before or after format depending on the
                // direction.
                return EarlierOrLater == EarlierOrLater.Earlier
                    ? _StringLocalizer.GetString(
                        LocalizationKey.CalculateDateTimeOffset_Before_Format_Text,
                        tempVal)
                    : _StringLocalizer.GetString(LocalizationKey.CalculateDateTimeOffset_After_Format_Text, tempVal);
            }
        }

        public EarlierOrLater EarlierOrLater
        {
            get => _EarlierOrLater;
            set
            {
                if (SetProperty(ref _EarlierOrLater, value))
                {
                    SetActualDateTimeWithOffset();
                }
            }
        }

        public int Days
        {
            get => _Days;
            set
            {
                // SetProperty returns true only when the stored value changes, so an unchanged
                // entry triggers no recalculation. Negative input is stored as its absolute value;
                // Math.Abs throws OverflowException for int.MinValue.
                if (SetProperty(ref _Days, Math.Abs(value)))
                {
                    SetActualDateTimeWithOffset();
                }
            }
        }

        public int Hours
        {
            get => _Hours;
            set
            {
                if (SetProperty(ref _Hours, Math.Abs(value)))
                {
                    SetActualDateTimeWithOffset();
                }
            }
        }

        public int Minutes
        {
            get => _Minutes;
            set
            {
                if (SetProperty(ref _Minutes, Math.Abs(value)))
                {
                    SetActualDateTimeWithOffset();
                }
            }
        }

        public int Seconds
        {
            get => _Seconds;
            set
            {
                if (SetProperty(ref _Seconds, Math.Abs(value)))
                {
                    SetActualDateTimeWithOffset();
                }
            }
        }

        public int MilliSeconds
        {
            get => _MilliSeconds;
            set
            {
                if (SetProperty(ref _MilliSeconds, Math.Abs(value)))
                {
                    SetActualDateTimeWithOffset();
                }
            }
        }

        public DateTimeOffsetCalculatorViewModel(ILocalizer stringLocalizer, IMessenger messenger,
            IDispatcher dispatcher) : base(messenger, dispatcher)
        {
            _StringLocalizer = stringLocalizer;
        }

        private void SetActualDateTimeWithOffset()
        {
            // For Earlier, one combined span is subtracted; for example, DVR 10:00 with Hours 2
            // gives 08:00.
            if (EarlierOrLater == EarlierOrLater.Earlier)
            {
                TimeSpan offset = new TimeSpan(Days, Hours, Minutes, Seconds, MilliSeconds);
                ActualDateTime = DvrDateTime?.Subtract(offset);
            }
            else
            {
                // For Later, each unit is added in turn. In both branches a null DvrDateTime
                // propagates, so ActualDateTime becomes null.
                ActualDateTime = DvrDateTime?.AddDays(Days)
                    .AddHours(Hours)
                    .AddMinutes(Minutes)
                    .AddSeconds(Seconds)
                    .AddMilliseconds(MilliSeconds);
            }

            // OffsetText has no backing field, so bindings only refresh when this notification is
            // raised by hand.
            OnPropertyChanged(nameof(OffsetText));
        }

        /// <summary>
        /// The toolkit generates a command from this method; a null parameter leaves the offset
        /// untouched.
        /// </summary>
        [RelayCommand]
        private void CalculateOffset(TimeSpan? offsetTimeSpan)
        {
            if (offsetTimeSpan != null)
            {
                OffsetTimeSpan = offsetTimeSpan.GetValueOrDefault();
            }
        }

        [RelayCommand]
        private void ResetOffset()
        {
            // Zeroes every part and sets the direction back to Later.
            OffsetTimeSpan = TimeSpan.Zero;
        }
    }
}
