using System.Windows;

namespace INPUT.Views;

/// <summary>
/// A message box shown on the UI thread, over the main window, whichever thread asks.
/// </summary>
internal static class MessageBoxEx
{
    public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button = MessageBoxButton.OK)
        => Application.Current.Dispatcher.Invoke(() => Application.Current.MainWindow is { } owner
            ? MessageBox.Show(owner, messageText, caption, button)
            : MessageBox.Show(messageText, caption, button));
}
