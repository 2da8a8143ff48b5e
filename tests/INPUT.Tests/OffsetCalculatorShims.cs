// Compile-only stand-ins for the WPF-bound helper that the linked DialogViewModel calls (the app's
// WpfMvvmExtensions also reads WPF's design-mode flag): the change is raised through the dispatcher; and for WPF's
// IMultiValueConverter, which the linked Calculate button converter implements.
using CommunityToolkit.Mvvm.Input;
using INPUT.Interfaces;

namespace CommunityToolkit.Mvvm
{
    internal static class WpfMvvmExtensions
    {
        internal static void DispatchCanExecuteChanged(this IRelayCommand command, IDispatcher dispatcher) => dispatcher.Invoke(command.NotifyCanExecuteChanged);
    }
}

namespace System.Windows.Data
{
    public interface IMultiValueConverter
    {
        object? Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture);
    }
}
