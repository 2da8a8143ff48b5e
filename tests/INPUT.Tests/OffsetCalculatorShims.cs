// Compile-only stand-in for the WPF-bound helper that the linked DialogViewModel calls (the app's
// WpfMvvmExtensions also reads WPF's design-mode flag): the change is raised through the dispatcher.
using CommunityToolkit.Mvvm.Input;
using INPUT.Interfaces;

namespace CommunityToolkit.Mvvm
{
    internal static class WpfMvvmExtensions
    {
        internal static void DispatchCanExecuteChanged(this IRelayCommand command, IDispatcher dispatcher) => dispatcher.Invoke(command.NotifyCanExecuteChanged);
    }
}
