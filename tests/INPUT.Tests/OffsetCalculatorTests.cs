/*
 * Drives the date/time offset calculator the way the dialog's Calculate button does. A multi-value
 * converter builds the command parameter from the DVR time and the actual time, and a synchronous
 * dispatcher runs every callback inline so results can be read straight away. The dialog view
 * model shares the calculator's messenger and picks up the offset text in Result, which must parse
 * back to the difference between the two times. A second test checks the humanised offset text,
 * where a negative smaller unit borrows from the next larger one.
 */
using System.Globalization;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Converters;
using INPUT.Extensions;
using INPUT.Interfaces;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Dialogs;

namespace INPUT.Tests;

/// <summary>The date/time offset calculator that the node settings open, as OffsetDateTimeDialog's Calculate button runs it.</summary>
public class OffsetCalculatorTests
{
    private sealed class Dispatcher : IDispatcher
    {
        public bool CheckAccess() => true;
        public void Invoke(Action action) => action();
        public T Invoke<T>(Func<T> func) => func();
        public Task InvokeAsync(Action action) { action(); return Task.CompletedTask; }
        public Task InvokeAsync(Func<Task> func) => func();
        public Task<T> InvokeAsync<T>(Func<T> func) => Task.FromResult(func());
        public Task<T> InvokeAsync<T>(Func<Task<T>> func) => func();
    }

    private static object? Parameter(DateTime dvr, DateTime? actual)
        => new DateTimeOffsetCalculateMultiValueConverter().Convert([dvr, actual!], typeof(object), null!, CultureInfo.InvariantCulture);

    [Fact]
    public void CalculateTurnsTheTwoTimesIntoTheOffsetTheSettingsTakeBack()
    {
        var messenger = new StrongReferenceMessenger();
        var calculator = new DateTimeOffsetCalculatorViewModel(new Localizer(), messenger, new Dispatcher());
        var dialog = new DateTimeOffsetCalculatorDialogViewModel(calculator, messenger, new Dispatcher()) { Result = "" };
        var dvr = new DateTime(2024, 3, 5, 14, 0, 0);
        // The actual time is 1 day, 2 hours, 3 minutes and 40 ms earlier than the DVR time, so the
        // offset is negative.
        var actual = dvr - new TimeSpan(1, 2, 3, 0, 40);
        calculator.DvrDateTime = dvr;

        // The button's parameter, as its MultiBinding makes it from the two times.
        calculator.CalculateOffsetCommand.Execute(Parameter(dvr, actual));

        Assert.Equal(EarlierOrLater.Earlier, calculator.EarlierOrLater);
        Assert.Equal((1, 2, 3, 0, 40), (calculator.Days, calculator.Hours, calculator.Minutes, calculator.Seconds, calculator.MilliSeconds));
        Assert.Equal(actual, calculator.ActualDateTime);
        Assert.True(dialog.Result.TryParseExactDayHourMonthSecondsMilliseconds(out var offset));
        Assert.Equal(actual - dvr, offset);

        // With a time missing the button passes nothing and the fields stay.
        calculator.CalculateOffsetCommand.Execute(Parameter(dvr, null));
        Assert.Equal(actual, calculator.ActualDateTime);
    }

    [Fact]
    public void TheOffsetTextBorrowsFromTheLargerUnitsWhenASmallerOneGoesNegative()
    {
        var culture = CultureInfo.GetCultureInfo("en-US");
        // An hour short of a month, and five days short of a year.
        Assert.Equal("30 days, 23 hours", new DateTime(2024, 3, 5, 14, 0, 0).HumanizeOffsetRelativeTo(new DateTime(2024, 4, 5, 13, 0, 0), 6, culture));
        // One year minus five days: 15 December to 10 January is 26 days, giving 11 months and 26
        // days.
        Assert.Equal("11 months, 26 days", new DateTime(2020, 1, 15).HumanizeOffsetRelativeTo(new DateTime(2021, 1, 10), 6, culture));
    }
}
