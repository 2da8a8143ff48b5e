/*
 * Two dialog code-behinds: one only loads its XAML, the other shows a preview image for a file.
 * The preview is loaded when the control loads and again each time the main window is activated.
 * Each load asks the view model's transcoder for a preview stream of the source file. It then
 * hands that stream to the ImagePreview element on the UI thread.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using INPUT.ViewModels.Dialogs;

namespace INPUT.Views.Dialogs;

/// <summary>
/// Interaction logic for OutputSelectionDialog.xaml
/// </summary>
public partial class OutputSelectionDialog : BaseDialog
{
    public OutputSelectionDialog() => InitializeComponent();

}

/// <summary>
/// Interaction logic for PreprocessFileDialog.xaml
/// </summary>
public partial class PreprocessFileDialog : UserControl
{
    /// <summary>
    /// Null when DataContext is another type, in which case LoadFirstFrame loads nothing.
    /// </summary>
    private PreProcessFileViewModel ViewModel => DataContext as PreProcessFileViewModel;

    public PreprocessFileDialog()
    {
        InitializeComponent();

        // Subscribing here and unsubscribing in OnUnloaded keeps the main window from holding this
        // handler after the control is removed.
        Loaded+=(_,_)=>
{
    Application.Current.MainWindow.Activated+=MainWindow_Activated;
    RefreshPreview();
};

        Unloaded+=OnUnloaded;
    }

    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not System.Windows.Documents.Hyperlink hyperlink)
            return;
        if (hyperlink.NavigateUri is not {} uri)
            return;
        // UseShellExecute must be true so the URI opens in its default handler instead of being
        // started as an executable.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri.ToString()) { UseShellExecute = true });
    }

    private async Task LoadFirstFrame()
    {
        Stream stream = null;
        {
            var viewModel = ViewModel;
            // A fresh token is taken on every load, even when a required value is null and nothing
            // is fetched.
            var cancellationToken = ImageCancellation.GetNextToken();

            if (viewModel is not null)
            {
                if (viewModel.Transcoder is { } transcoder)
                {
                    if (viewModel.Source is { } source)
                    {
                        if (source.File is { } file)
                        {
                            // ConfigureAwait(false) lets the code after this await run off the UI
                            // thread.
                            stream = await transcoder.Preview(file, cancellationToken).ConfigureAwait(false);
                        }
                    }
                }
            }
        }
        if (stream is not null)
        {
            using (stream)
            {
                // Setting an element property must happen on the UI thread, so it goes through the
                // Dispatcher.
                await Dispatcher.InvokeAsync(() => ImagePreview.Tag = stream);
            }
        }
    }
    private INPUT.Lib.Utilities.CancellationManager ImageCancellation { get; } = new();

    private void OnUnloaded(object sender,System.Windows.RoutedEventArgs e)
{
Application.Current.MainWindow.Activated-=MainWindow_Activated;
}

    private void MainWindow_Activated(object sender, EventArgs e)
    {
        RefreshPreview();
    }

    private void RefreshPreview()
    {
        // The task is discarded, so an exception thrown by LoadFirstFrame is not observed here.
        _ = LoadFirstFrame();
    }

}
