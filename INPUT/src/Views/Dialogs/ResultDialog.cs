/*
 * A dialog view model base that adds a settable, overridable Result of type T, starting at
 * default.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Interfaces;
using INPUT.ViewModels.Dialogs;

namespace INPUT.Views.Dialogs;

public class ResultDialog<T>(IMessenger messenger, IDispatcher dispatcher)
    : DialogViewModel(messenger, dispatcher)
{
    public virtual T Result { get; set; } = default;
}
