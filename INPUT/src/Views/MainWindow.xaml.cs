/*
 * Turns the view model's CurrentView into navigation of the MainContent frame, and hands each page
 * its view model through the navigation's extra data. A page already in the frame's back or
 * forward history is revisited through the journal instead of being loaded again. Through the
 * messenger the window also handles hot keys, interrogate requests and dock or undock messages.
 * Undocking opens one mirror window on the widest screen other than the one holding the main
 * window, and keeps its mirrored element in step with frame navigation. Docking closes that
 * window, and its Closing handler resets the shared _MirrorWindow field.
 */
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;

using CommunityToolkit.Mvvm.Messaging;

using INPUT.Messages;
using INPUT.Lib;
using INPUT.Properties;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.NarrativeReport;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.VfrLightboard;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.Mapping.ProjectMap;
using INPUT.Views.Ffplay;
using INPUT.Converters;
using INPUT.Views.Interrogate;
using INPUT.Views.Mapping.ProjectMap;
using NodeContentType = INPUT.Lib.NodeData.ContentType;

namespace INPUT.Views;
internal partial class MainWindow : MahApps.Metro.Controls.MetroWindow,
        IRecipient<HotKeyClickedMessage>,
        IRecipient<InterrogatePlaylistItem>,
        IRecipient<DockPlayerMessage>,
        IRecipient<DockUndockPlayerMessage>
{
    #region Dependency Properties
    /// <summary>
    /// Bound in the constructor to the view model's CurrentView; every change runs
    /// OnCurrentViewChanged through the property metadata callback.
    /// </summary>
    public object? CurrentView
    {
        get => GetValue(CurrentViewProperty);
        set => SetValue(CurrentViewProperty, value);
    }

    public static readonly DependencyProperty CurrentViewProperty =
        DependencyProperty.Register(
            nameof(CurrentView),
            typeof(object),
            typeof(MainWindow),
            new PropertyMetadata(null, (o, _) => ((MainWindow)o).OnCurrentViewChanged()));

    public static readonly DependencyProperty NavigationContentProperty =
        DependencyProperty.RegisterAttached(
            "NavigationContent",
            typeof(FrameworkElement),
            typeof(MainWindow),
            new(null));
    public static FrameworkElement GetNavigationContent(DependencyObject obj) => (FrameworkElement)obj.GetValue(NavigationContentProperty);
    public static void SetNavigationContent(DependencyObject obj, FrameworkElement value) => obj.SetValue(NavigationContentProperty, value);

    #endregion

    /// <summary>
    /// Resolved as a field initializer, so it exists before the constructor calls RegisterAll.
    /// </summary>
    private readonly IMessenger _Messenger = Locator.GetRequiredService<IMessenger>();

    private Microsoft.FeatureManagement.IFeatureManager FeatureManager { get; } = Locator.GetRequiredService<Microsoft.FeatureManagement.IFeatureManager>();

    /// <summary>
    /// The window's key bindings run this view model's commands. It is resolved before the XAML is
    /// loaded, so the bindings find it.
    /// </summary>
    public HotkeyViewModel Hotkeys { get; } = Locator.GetRequiredService<HotkeyViewModel>();

    /// <summary>
    /// Holds the mirror window from ShowFullScreenWindow until MirrorWindowClosing sets it back to
    /// null; the dock and undock handlers use it to tell whether the player is undocked.
    /// </summary>
    private FullScreenWindow? _MirrorWindow;

    public MainWindow()
    {
        InitializeComponent();
        DataContext = Locator.GetRequiredService<ViewModels.MainWindowViewModel>();

        // Registers this window for the four IRecipient interfaces it implements; the interrogate
        // handlers are registered separately below.
        _Messenger.RegisterAll(this);

        FlowDirection = CultureInfo.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

        // A binding with only a path reads from DataContext, which is the MainWindowViewModel set
        // just above.
        SetBinding(CurrentViewProperty, nameof(CurrentView));

        MainContent.Navigated += (_, e) =>
        {
            // Pages loaded from a URI have no DataContext of their own, so the view model passed
            // as extra data to Navigate becomes it; a page that sets its own DataContext keeps it.
            if (e.Content is FrameworkElement { DataContext: null } element) element.DataContext = e.ExtraData;
        };

        if (CommunityToolkit.Mvvm.WpfMvvmExtensions.IsInDesignMode)
            return;

        // One registration without a token, plus one for each content type token, so a
        // RequestInterrogateMessage sent on the default channel or on any content type channel
        // reaches the same handler.
        _Messenger.Register<MainWindow, RequestInterrogateMessage>(this, static (r, m) =>
            r.ShowInterrogateTabForNode(r.MainContent, m.Node));

        foreach (var contentType in Enum.GetValues<NodeContentType>())
            _Messenger.Register<MainWindow, RequestInterrogateMessage, Lib.NodeData.ContentTypeToken>(
                this, new Lib.NodeData.ContentTypeToken(contentType),
                static (r, m) => r.ShowInterrogateTabForNode(r.MainContent, m.Node));
    }

    /// <summary>
    /// PDF and spreadsheet nodes get their own pages from the view model; any other node is played in the
    /// interrogate tab, which the frame then shows.
    /// </summary>
    private void ShowInterrogateTabForNode(Frame mainContent, BaseInputNode node)
    {
        // These node types return early, so no tab is selected for them here.
        if (node is PdfFileInputNode or SpreadsheetFileInputNode)
            return;

        if (DataContext is ViewModels.MainWindowViewModel viewModel)
            viewModel.TrySelectTab<InterrogateTabViewModel>();
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        // Closing the main window ends the whole application, along with any open mirror window.
        Application.Current.Shutdown();
    }

    /// <summary>
    /// Each activation clears Topmost.
    /// </summary>
    private void MetroWindow_Activated(object sender, EventArgs e) => Topmost = false;

    /// <summary>
    /// Runs as async void from the property callback; ConfigureAwait(true) keeps the navigation
    /// that follows the feature check on the UI thread.
    /// </summary>
    private async void OnCurrentViewChanged()
    {
        var currentView = CurrentView;
        if (currentView is not null)
        {
            // Each page is named by its path in the build (the XAML lies under src/). Pages listed
            // first are always reachable. The rest get a page only when the
            // RequireFullApp feature is enabled; otherwise the string is null and no navigation
            // happens.
            var pageUriString = currentView switch
            {
                InterrogateTabViewModel => $"/src/Views/Tabs/{nameof(Tabs.InterrogateTabView)}.xaml",
                PdfViewerViewModel => $"/src/Views/Interrogate/{nameof(PdfViewerPage)}.xaml",
                SpreadsheetViewModel => $"/src/Views/Interrogate/{nameof(SpreadsheetViewer)}.xaml",
                ProjectMapViewModel => $"/src/Views/Mapping/ProjectMap/{nameof(ProjectMapTabView)}.xaml",
                _ => await FeatureManager.IsEnabledAsync(Feature.RequireFullApp).ConfigureAwait(true)
                    ? currentView switch
                    {
                        WorkflowTabViewModel => $"/src/Views/Tabs/{nameof(Tabs.WorkflowTabView)}.xaml",
                        DocumentSetViewModel => "/src/Views/NarrativeReport/ReportPage.xaml",
                        AutomateToolViewModel => $"/src/Views/Tabs/Tools/{nameof(Tabs.Tools.AutomationToolView)}.xaml",
                        DuplicateFileDetectionToolViewModel => $"/src/Views/Tabs/Tools/{nameof(Tabs.Tools.DuplicateFileDetectionToolView)}.xaml",
                        CameraMatchOverlayViewModel => $"/src/Views/Tabs/Tools/{nameof(Tabs.Tools.CameraMatchOverlayView)}.xaml",
                        VfrLightboardViewModel => $"/src/Views/VfrLightboard/{nameof(VfrLightboard.VfrLightboardView)}.xaml",
                        _ => null,
                    }
                    : null,
            };

            // TryCreate fails for a null string, so an unmapped view model, or a gated one with
            // the feature off, leaves the frame unchanged.
            if (Uri.TryCreate(pageUriString, UriKind.Relative, out var pageUri))
            {
                // Matches an existing page in the history by its source URI, so switching back to
                // a tab reuses its page instead of stacking a new copy.
                var entry = JournalEntries(MainContent).FirstOrDefault(e => e.Source.Equals(pageUri));

                if (entry is not null)
                {
                    // NavigateJournal reads the target JournalEntry from the parameter element's
                    // DataContext, which is why a throwaway element carries the entry.
                    FrameworkElement dummyElement = new() { DataContext = entry };
                    NavigationCommands.NavigateJournal.Execute(dummyElement, MainContent);
                }
                else
                    MainContent.Navigate(pageUri, currentView);
            }
        }
    }

    /// <summary>
    /// Yields back stack entries first, then forward stack entries; either stack may be null and is
    /// then skipped.
    /// </summary>
    private static IEnumerable<JournalEntry> JournalEntries(Frame frame)
    {
        if (frame.BackStack is { } backStack)
            foreach (JournalEntry entry in backStack)
                yield return entry;

        if (frame.ForwardStack is { } forwardStack)
            foreach (JournalEntry entry in forwardStack)
                yield return entry;
    }

    void IRecipient<HotKeyClickedMessage>.Receive(HotKeyClickedMessage message)
    {
        var key = message.Key;
        var modifiers = message.Modifiers;

        // Modifiers must match exactly: Ctrl+4 opens the tools menu, but Ctrl+Shift+4 is ignored.
        // F1 expands the help combo only with no modifier held.
        if (key == Key.D4)
        {
            if (modifiers != ModifierKeys.Control) return;

            ToolsTabButton.ContextMenu.IsOpen = true;
            return;
        }

        if (key != Key.F1) return;
        if (modifiers != ModifierKeys.None) return;

        MainWindowHelpButtonCombo.IsExpanded = true;
    }

    void IRecipient<InterrogatePlaylistItem>.Receive(InterrogatePlaylistItem message) => ShowFullScreenWindow();

    void IRecipient<DockPlayerMessage>.Receive(DockPlayerMessage message) => CloseFullScreenWindow();

    /// <summary>
    /// Toggles the player: closes the mirror window when one is open, otherwise opens it.
    /// </summary>
    void IRecipient<DockUndockPlayerMessage>.Receive(DockUndockPlayerMessage message)
    {
        if (_MirrorWindow is not null)
            CloseFullScreenWindow();
        else
            ShowFullScreenWindow();
    }

    private void CloseFullScreenWindow()
    {
        _MirrorWindow?.Close();
    }

    private void ShowFullScreenWindow()
    {
        // Only one mirror window exists at a time; a second request just brings the existing one
        // forward.
        if (_MirrorWindow is not null)
        {
            _MirrorWindow.Activate();
            return;
        }

        // Undocking needs the frame to show a Page with an element to mirror; without one, nothing
        // opens and no undocked message is sent.
        if (MainContent.NavigationService.Content is not Page sourcePage) return;

        var element = FullScreenWindow.GetMirroredElement(sourcePage);
        if (element is null) return;

        // Created minimized and maximized later in SourceInitialized, after the placement below
        // has set its bounds.
        _MirrorWindow = new()
        {
            WindowState = WindowState.Minimized,
        };
        _MirrorWindow.SourceInitialized += MirrorWindowSourceInitialized;
        _MirrorWindow.SourceElement = element;
        _MirrorWindow.DataContext = sourcePage.DataContext;
        // Removing before adding keeps the Navigated handler from being attached twice across
        // repeated undocks.
        MainContent.NavigationService.Navigated -= NavigationService_Navigated;
        MainContent.NavigationService.Navigated += NavigationService_Navigated;
        _MirrorWindow.Closing += MirrorWindowClosing;
        ShowToolWindowOnWidestNonJalleTixMonitor(_MirrorWindow);
        _MirrorWindow.Show();
        _Messenger.Send(new VideoPlayerUndockedMessage());
    }

    /// <summary>
    /// One-shot handler: it unhooks itself, then maximizes the window on the screen whose bounds
    /// were set before Show.
    /// </summary>
    static void MirrorWindowSourceInitialized(object? sender, EventArgs args)
    {
        if (sender is not Window window) return;
        window.SourceInitialized -= MirrorWindowSourceInitialized;
        window.WindowState = WindowState.Maximized;
    }

    private static void ShowToolWindowOnWidestNonJalleTixMonitor(System.Windows.Window toolWindow)
    {
        var messenger = Locator.GetRequiredService<IMessenger>();

        System.Windows.Forms.Screen screen;
        // With several screens, the main window's screen is excluded and the widest remaining one
        // wins; for example, with screens 1920, 2560 and 1280 pixels wide and the main window on
        // the 1920 one, the 2560 screen is chosen.
        if (System.Windows.Forms.Screen.AllScreens.Length == 1)
            screen = System.Windows.Forms.Screen.AllScreens[0];
        else
        {
            var jalleTixScreen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(Application.Current.MainWindow).Handle);
            screen = System.Windows.Forms.Screen.AllScreens
                .Where(x => x.DeviceName != jalleTixScreen.DeviceName)
                .OrderByDescending(x => x.Bounds.Width)
                .FirstOrDefault()!;
        }

        var screenSize = screen.WorkingArea;
        // Screen sizes are in device pixels; the main window's transform converts them to WPF
        // units, so at 150% scaling a 3840-pixel width becomes 2560. Identity is used when the
        // window has no presentation source.
        var fromDevice = PresentationSource.FromVisual(Application.Current.MainWindow)?.CompositionTarget?.TransformFromDevice ?? System.Windows.Media.Matrix.Identity;
        var topLeft = fromDevice.Transform(new Point(screenSize.X, screenSize.Y));
        var size = fromDevice.Transform(new Vector(screenSize.Width, screenSize.Height));
        toolWindow.Left = topLeft.X;
        toolWindow.Top = topLeft.Y;
        toolWindow.Width = size.X;
        toolWindow.Height = size.Y;
        // Set minimized again after sizing, so the window first appears minimized and is only
        // maximized once SourceInitialized runs.
        toolWindow.WindowState = WindowState.Minimized;

        messenger.Send(new FitVideoToWindowMessage());
    }

    private void MirrorWindowClosing(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        // Unhooked first so later frame navigation no longer updates a closed window.
        MainContent.NavigationService.Navigated -= NavigationService_Navigated;

        if (_MirrorWindow is { } mirrorWindow)
        {
            mirrorWindow.Closing -= MirrorWindowClosing;
            // Clearing the field lets the next undock create a new window instead of activating a
            // closed one.
            _MirrorWindow = null;
        }

        _Messenger.Send(new VideoPlayerDockedMessage());
    }

    private void NavigationService_Navigated(object? sender, System.Windows.Navigation.NavigationEventArgs e)
    {
        // Runs on each frame navigation while the mirror window is open, so it always mirrors the
        // page currently shown.
        if (e.Content is not Page sourcePage) return;

        //This can happen since we register to navigate, before we check if we actually need the full screen view
        if (_MirrorWindow is null)
        {
            MainContent.NavigationService.Navigated -= NavigationService_Navigated;
            return;
        }

        // GetMirroredElement can return null for the new page; that value is assigned as is.
        _MirrorWindow.SourceElement = FullScreenWindow.GetMirroredElement(sourcePage);
    }
}
