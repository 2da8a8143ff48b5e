/*
 * Opens the help windows and routes tab-related messages for the main window view model. The about
 * dialog is modal, while the hotkey actions window is modeless and reused: an existing one is
 * brought forward instead of a second being created. Report requests switch to the document-set
 * tab and open the requested node there, and removing an interrogated file moves the user off a
 * PDF or spreadsheet viewer back to the interrogate tab. Telemetry page events are sent for the
 * views that are tracked.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Extensions.DependencyInjection;

using INPUT.Common;
using INPUT.Common.Telemetry;
using INPUT.Lib;
using INPUT.Lib.Messages;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.NarrativeReport;
using INPUT.Views;
using INPUT.Views.Tabs;

namespace INPUT.ViewModels;

public sealed partial class MainWindowViewModel : ObservableRecipient,
    IRequestClose,
    IRecipient<LoadProjectMessage>,
    IRecipient<OpenMoreActionsMessage>,
    IRecipient<NewProjectMessage>,
    IRecipient<SaveProjectMessage>,
    IRecipient<InvalidOutputNodeMessage>,
    IRecipient<InvalidInputNodeForOutput>,
    IRecipient<Licensing.LicenseUpdatedMessage>,
    IRecipient<RequestTabChangeMessage>,
    IRecipient<ProjectItemChangedMessage>,
    IRecipient<RequestReportMessage>,
    IRecipient<PreviewReportMessage>,
    IRecipient<InterrogatedFileRemovedMessage>,
    IRecipient<RequestInterrogateMessage>,
    IRecipient<DiskFullMessage>
{
    /// <summary>
    /// Sends the appropriate Telemetry.TrackEvent notification for the provided view <paramref name="viewModel"/>
    /// </summary>
    private void TrackTelemetry(ObservableObject viewModel)
    {
        // Only camera-matching and document-set views send an event; any other view model falls
        // through and nothing is tracked.
        switch (viewModel)
        {
            case CameraMatchOverlayViewModel:
                _Telemetry.TrackEvent(PageViews.CameraMatching);
                return;
            case DocumentSetViewModel:
                _Telemetry.TrackEvent(PageViews.Report);
                return;
        }
    }

    [RelayCommand]
    private void OpenAboutWindow()
    {
        // The owner is the currently active window, or the main window if none is active, so the
        // dialog centers over whatever the user was working in.
        AboutWindowView aboutWindowView = new()
        {
            DataContext = _ServiceProvider.GetRequiredService<AboutWindowViewModel>(),
            Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };

        _Telemetry.TrackPageView(PageViews.VersionNotes);

        // ShowDialog blocks until the about window closes.
        aboutWindowView.ShowDialog();
    }

    [RelayCommand]
    private void OpenActionsWindow()
    {
        // SingleOrDefault throws if more than one window holds a HotkeyPage; this method creates
        // one only when none is found.
        Window? existingWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(static x => x.Content is HotkeyPage);

        if (existingWindow is not null)
        {
            existingWindow.Activate();
            return;
        }

        Window actionsWindow = new Window
        {
            Content = new HotkeyPage(),
            Title = _StringLocalizer.GetString(LocalizationKey.MainWindow_HelpActions_HotkeyActions_Text),
            Width = 540.0,
            Height = 600.0,
            Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(static x => x.IsActive) ?? Application.Current.MainWindow
        };

        actionsWindow.Activated += OnActionsWindowActivated;

        _Telemetry.TrackPageView(PageViews.Hotkeys);

        // Show is modeless, so the user can keep working while the hotkey list stays open.
        actionsWindow.Show();
    }

    /// <summary>
    /// The actions window stays above the main window only until the user activates it.
    /// </summary>
    private void OnActionsWindowActivated(object? sender, EventArgs e)
    {
        if (sender is Window window)
        {
            window.Topmost = false;
        }
    }

    void IRecipient<RequestReportMessage>.Receive(RequestReportMessage message)
    {
        // The deferral is disposed when the block exits, including when selecting the tab or
        // opening the node throws.
        using (IDisposable _ = message.GetDeferral())
        {
            // The node is opened only if the tab switch succeeds and the resulting current view
            // really is the document set.
            if (TrySelectTab<DocumentSetViewModel>() && CurrentView is DocumentSetViewModel documentSetViewModel)
            {
                documentSetViewModel.Open(message.Node);
            }
        }
    }

    void IRecipient<InterrogatedFileRemovedMessage>.Receive(InterrogatedFileRemovedMessage message)
    {
        // The removed file itself is not checked, so any removal while a PDF or spreadsheet viewer
        // is showing returns the user to the interrogate tab.
        bool isInterrogateView = CurrentView switch
        {
            PdfViewerViewModel => true,
            SpreadsheetViewModel => true,
            _ => false
        };

        if (isInterrogateView)
        {
            SelectTab(typeof(InterrogateTabViewModel));
        }
    }
}
