using System.Windows.Controls;

namespace INPUT.Views.Dialogs;

/// <summary>
/// The view that the dialog template selector finds for <see cref="ViewModels.Dialogs.DateTimeOffsetCalculatorDialogViewModel"/>:
/// the offset dialog's calculator, whose OK confirms this dialog.
/// </summary>
public class DateTimeOffsetCalculatorDialog : OffsetDateTimeDialog
{
    public DateTimeOffsetCalculatorDialog() => OkayButton.SetBinding(Button.CommandProperty, nameof(ViewModels.Dialogs.DialogViewModel.AffirmativeCommand));
}
