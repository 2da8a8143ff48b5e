/*
 * Wraps a DateTimeOffsetCalculatorViewModel as a dialog whose string result is the calculator's
 * offset, formatted and parsed by a matching pair of extension methods.
 */
#nullable disable
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.Utilities;
using INPUT.Views.Dialogs;

namespace INPUT.ViewModels.Dialogs;

public sealed class DateTimeOffsetCalculatorDialogViewModel : ResultDialog<string>
{
    public DateTimeOffsetCalculatorViewModel DateTimeOffsetCalculatorViewModel { get; init; }

    public DateTimeOffsetCalculatorDialogViewModel(DateTimeOffsetCalculatorViewModel calculator, IMessenger messenger, IDispatcher dispatcher) : base(messenger, dispatcher)
    {
        DateTimeOffsetCalculatorViewModel = calculator;
    }

    public override string Result
    {
        get => DateTimeOffsetCalculatorViewModel.OffsetTimeSpan.ToDayHourMonthSecondsMillisecondsString();
        // A null or unparsable string resets the offset to TimeSpan.Zero instead of throwing.
        set => DateTimeOffsetCalculatorViewModel.OffsetTimeSpan = value is not null && value.TryParseExactDayHourMonthSecondsMilliseconds(out var ts) ? ts : TimeSpan.Zero;
    }
}
