/*
 * Extends the MahApps date-time picker. Dates are shown in the current culture's short pattern,
 * widened to four-digit years and two-digit months and days. Times are typed as hours and minutes
 * separated by the culture's decimal separator. A private SelectedTime property mirrors the time
 * of day of SelectedDateTime in both directions. The template's time box binds to SelectedTime,
 * its change callback rebuilds SelectedDateTime, and OnSelectedDateTimeChanged writes the time of
 * day back. Text typed in the date box is parsed against a fixed pattern from DateTimeMixins, and
 * Escape reverts the pick and closes the drop-down.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CommunityToolkit.Mvvm.Input;
using INPUT.Converters;
using INPUT.Lib.Extensions;
using MahApps.Metro.Controls;

namespace INPUT.Controls;

public class DateTimePickerEx : DateTimePicker
{
    /// <summary>
    /// The callback merges a new time into the current date. A selected date with new time 14:30
    /// becomes that date at 14:30. With no selected date it becomes today at 14:30, and a null time
    /// clears SelectedDateTime.
    /// </summary>
    private static readonly DependencyProperty _SelectedTimeProperty =
        DependencyProperty.Register(
            nameof(SelectedTime),
            typeof(TimeSpan?),
            typeof(DateTimePickerEx),
            new PropertyMetadata((o, e) =>
            {
                DateTimePickerEx picker = (DateTimePickerEx)o;
                DateTime? selected = picker.SelectedDateTime;
                TimeSpan? newValue = e.NewValue as TimeSpan?;
                object value = selected.HasValue
                    ? newValue.HasValue
                        ? (object)(selected.Value.Date + newValue.Value)
                        : (object)null
                    : newValue.HasValue
                        ? (object)(DateTime.Today + newValue.Value)
                        : (object)null;
                picker.SetCurrentValue(SelectedDateTimeProperty, value);
            }));

    private TimeSpan? SelectedTime
    {
        get => (TimeSpan?)GetValue(_SelectedTimeProperty);
        set => SetValue(_SelectedTimeProperty, value);
    }

    private readonly string _TimeFormat;

    public RelayCommand DismissPopupCommand { get; }

    public RelayCommand EscapeCommand { get; }

    public DateTimePickerEx()
    {
        DismissPopupCommand = new(OnDismissPopup);
        // The clone gives a writable culture. It is assigned to Culture before its patterns are
        // edited, so the edits below apply through the same object.
        CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
        string dateFormat = culture.DateTimeFormat.ShortDatePattern;
        base.Culture = culture;

        // Taking "d.M.yy" as an example, the three replacements give "d.M.yyyy", then "d.MM.yyyy",
        // then "dd.MM.yyyy". Runs of two or more letters are left alone by the lookarounds.
        dateFormat = Regex.Replace(dateFormat, @"(?<![Yy])y+(?![Yy])", "yyyy");
        dateFormat = Regex.Replace(dateFormat, @"(?<![dM])M(?!M)", "MM");
        dateFormat = Regex.Replace(dateFormat, @"(?<![d])d(?!d)", "dd");
        culture.DateTimeFormat.ShortDatePattern = dateFormat;
        EscapeCommand = new(OnCancelPopup);

        // For example, a comma decimal separator gives "HH,mm". The same string becomes the long
        // time pattern and the converter parameter for the time box.
        _TimeFormat = "HH" + culture.NumberFormat.NumberDecimalSeparator + "mm";
        culture.DateTimeFormat.LongTimePattern = _TimeFormat;
    }

    private void OnDismissPopup()
    {
        IsDropDownOpen = false;
    }

    private void OnCancelPopup()
    {
        // Escape discards the pick by restoring originalSelectedDateTime before closing.
        SelectedDateTime = originalSelectedDateTime;
        IsDropDownOpen = false;
    }

    protected override string GetValueForTextBox()
    {
        // Returning null leaves the date text empty when nothing is selected.
        if (!SelectedDateTime.HasValue)
        {
            return null;
        }
        else
        {
            DateTime selected = SelectedDateTime.GetValueOrDefault();
            DateTimeFormatInfo info = base.SpecificCultureInfo.DateTimeFormat;
            string dateFormat = SelectedDateFormat == DatePickerFormat.Long ? info.LongDatePattern : info.ShortDatePattern;
            string timeFormat = SelectedTimeFormat == TimePickerFormat.Long
                ? info.LongTimePattern.Replace(info.TimeSeparator, base.SpecificCultureInfo.DateTimeFormat.TimeSeparator, StringComparison.Ordinal)
                : info.ShortTimePattern.Replace(info.TimeSeparator, base.SpecificCultureInfo.DateTimeFormat.TimeSeparator, StringComparison.Ordinal);

            // The text is the date pattern and the time pattern joined by one space, and Long or
            // Short is chosen separately for each part.
            return selected.ToString(dateFormat + " " + timeFormat, base.SpecificCultureInfo);
        }
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // If the template lacks this part, the time box is not bound. When it is bound, each
        // keystroke is pushed into SelectedTime, which rebuilds SelectedDateTime.
        if (GetTemplateChild("PART_TimeTextBox") is TextBox timeTextBox)
        {
            timeTextBox.SetBinding(TextBox.TextProperty, new Binding()
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                Path = new(_SelectedTimeProperty),
                Converter = new TimeSpanConverter(),
                ConverterParameter = _TimeFormat,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
        }

        if (GetTemplateChild("PART_TextBoxDate") is DatePickerTextBox textBoxDate)
        {
            // Removing the handler before adding it keeps it attached only once when the template
            // is applied again.
            textBoxDate.TextChanged -= _TextBox_TextChanged;
            textBoxDate.TextChanged += _TextBox_TextChanged;
        }
    }

    private void _TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // Only text matching the fixed pattern updates SelectedDateTime at once. Partial or
            // other text is left for the base handling.
            if (!string.IsNullOrEmpty(textBox.Text) && DateTime.TryParseExact(textBox.Text, DateTimeMixins.NorderioLongDateTimePattern, Culture, DateTimeStyles.RoundtripKind, out DateTime date))
            {
                SetCurrentValue(TimePickerBase.SelectedDateTimeProperty, date);
                e.Handled = true;
            }
        }
    }

    protected override void OnSelectedDateTimeChanged(DateTime? oldValue, DateTime? newValue)
    {
        object timeSpan;

        if (newValue.HasValue)
        {
            DateTime value = newValue.GetValueOrDefault();
            timeSpan = value.TimeOfDay;
        }
        else
        {
            timeSpan = null;
        }

        // If the time of day equals the current SelectedTime, no change callback runs, so this
        // write back does not loop.
        SetCurrentValue(_SelectedTimeProperty, timeSpan);

        base.OnSelectedDateTimeChanged(oldValue, newValue);
    }

    protected override void SetSelectedDateTime()
    {
        // This can be reached before the template supplies the text box.
        if (textBox is null)
        {
            return;
        }

        if (DateTime.TryParseExact(textBox.Text, DateTimeMixins.NorderioLongDateTimePattern, Culture, DateTimeStyles.RoundtripKind, out DateTime date))
        {
            SetCurrentValue(TimePickerBase.SelectedDateTimeProperty, date);
            SetCurrentValue(DisplayDateProperty, date);
        }
        else
        {
            // Unparseable text falls back to today at midnight.
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            SetCurrentValue(TimePickerBase.SelectedDateTimeProperty, today);

            // If SelectedDateTime is still empty after the fallback, the text box is rewritten
            // from it.
            if (!SelectedDateTime.HasValue)
            {
                WriteValueToTextBox();
            }
        }
    }

    /// <summary>
    /// The base class reads the time from SelectedTime, which is fed by the bound time box.
    /// </summary>
    protected override TimeSpan? GetSelectedTimeFromGUI()
    {
        return SelectedTime;
    }
}
