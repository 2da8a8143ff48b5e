/*
 * Contract for dialog view models, with affirmative and negative commands and a Close event that
 * carries a bool result.
 */
using CommunityToolkit.Mvvm.Input;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Dialogs;

public interface IDialogViewModel
{
    public event EventHandler<bool> Close;
    public IRelayCommand AffirmativeCommand { get; }
    public IRelayCommand NegativeCommand { get; }
}
