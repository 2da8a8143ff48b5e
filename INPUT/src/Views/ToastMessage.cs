using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace INPUT.Views;

/// <summary>
/// A short notice in a small borderless window that takes no focus and closes itself after a few seconds.
/// </summary>
internal static class ToastMessage
{
    private static readonly TimeSpan _ShowFor = TimeSpan.FromSeconds(3);

    /// <summary>
    /// Invoke runs the body on the UI thread, so any thread may call this, and the caller waits
    /// until the window has been shown.
    /// </summary>
    public static void ShowMessage(string message) => Application.Current.Dispatcher.Invoke(() =>
    {
        var window = new Window
        {
            Content = new TextBlock { Text = message, Margin = new Thickness(12) },
            SizeToContent = SizeToContent.WidthAndHeight,
            WindowStyle = WindowStyle.None,
            ResizeMode = ResizeMode.NoResize,
            ShowActivated = false,
            ShowInTaskbar = false,
            Topmost = true,
            Owner = Application.Current.MainWindow,
            WindowStartupLocation = Application.Current.MainWindow is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner,
        };

        var timer = new DispatcherTimer { Interval = _ShowFor };
        timer.Tick += (_, _) =>
        {
            // Stopping first makes the timer fire only once.
            timer.Stop();
            window.Close();
        };

        window.Show();
        timer.Start();
    });
}
