/*
 * Hosts a four-page wizard in a frame that starts on the load page, and the Next command advances
 * it through define lights, confirm lights and export report. After each navigation, the new
 * page's DataContext is bound to the frame's, and the page takes initial focus once it has loaded.
 * The progress track step is then set from the depth of the back stack. Previous goes back one
 * page, and a reset message, which may arrive on another thread, unwinds the frame to its first
 * page. Links clicked in the embedded browser open through the shell instead of inside the
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using INPUT.ViewModels.VfrLightboard;
using INPUT.Lib.Extensions;
using INPUT.Lib;
using System.Linq;
using System.Diagnostics;

namespace INPUT.Views.VfrLightboard;

public partial class VfrLightboardContentView : IRecipient<ResetVfrLightboardMessage>
{
    public VfrLightboardContentView()
    {
        InitializeComponent();

        frame.NavigationService.Navigated += NavigationServiceNavigated;
        frame.Navigate(new LoadVideoPage());
        
        // Subscribes to every recipient interface this class implements, which here is only the
        // reset message.
        Locator.GetRequiredService<IMessenger>().RegisterAll(this);
    }

    /// <summary>
    /// These are attached properties a page can set on itself to carry its own title and
    /// instruction text.
    /// </summary>
    public static readonly DependencyProperty PageTitleProperty = DependencyProperty.RegisterAttached(
        "PageTitle", typeof(object), typeof(VfrLightboardContentView), new PropertyMetadata(default(object?)));

    public static readonly DependencyProperty PageInstructionsProperty =
        DependencyProperty.RegisterAttached("PageInstructions", typeof(string), typeof(VfrLightboardContentView),
            new PropertyMetadata(string.Empty));

    public static object? GetPageTitle(DependencyObject depObj) => depObj?.GetValue(PageTitleProperty);
    public static void SetPageTitle(DependencyObject depObj, object? value) => depObj?.SetValue(PageTitleProperty, value);

    public static string? GetPageInstructions(DependencyObject depObj) => depObj?.GetValue(PageInstructionsProperty) as string;
    public static void SetPageInstructions(DependencyObject depObj, string? value) => depObj?.SetValue(PageInstructionsProperty, value);

    public static RoutedCommand PreviousCommand { get; } = new();
    public static RoutedCommand NextCommand { get; } = new();

    private void NavigationServiceNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
    {
        // Frame content does not inherit the frame's DataContext, so each page is bound to it
        // explicitly to share the host view model.
        if (e.Content is DependencyObject d)
            BindingOperations.SetBinding(d, DataContextProperty, new Binding(nameof(VfrLightboardContentView.DataContext)) { Source = frame });
        
        if (e.Content is FrameworkElement element)
        {
            // The handler removes itself, so focus moves to the first focusable element only on
            // the page's first load.
            void ContentLoaded(object o, RoutedEventArgs args)
            {
                var frameworkElement = o as FrameworkElement;
                if (frameworkElement is not null)
                {
                    frameworkElement.Loaded -= ContentLoaded;
                    frameworkElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }
            }

            element.Loaded += ContentLoaded;
        }

        // The back stack depth is the step index: the first page gives 0, and after two Next steps
        // it gives 2. Clamping keeps the index on the track, so with 4 steps it stays at most 3. A
        // null back stack counts as 0.
        var pageIndex = frame.BackStack?.Cast<object>().Count() ?? 0;
        progressTrack.CurrentStep = pageIndex.Clamp(0, progressTrack.TotalSteps - 1);
    }

    private void PreviousBindingCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = frame.CanGoBack;
    }

    private void PreviousBindingExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if (frame.CanGoBack)
            frame.GoBack();
    }

    private void NextBindingCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Next is disabled when there is no page, when the page reports it cannot go forward, or
        // when the wizard is on the last step. Otherwise it needs a view model whose BoardVersion
        // is nonzero.
        e.CanExecute = frame.Content is null ||
                       frame.Content is INavigationItem { CanGoForward: false } ||
                       progressTrack.CurrentStep >= progressTrack.TotalSteps - 1
            ? false
            : DataContext is VfrLightboardViewModel vm && vm.BoardVersion != 0;
    }
    
    private void NextBindingExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        // Each Next builds a fresh page instance, and any page type outside the sequence throws.
        var page = frame.Content switch
        {
            LoadVideoPage => (object) new DefineLightsPage(),
            DefineLightsPage => new ConfirmLightsPage(),
            ConfirmLightsPage => new ExportReportPage(),
            _ => throw new System.InvalidOperationException()
        };
        
        frame.Navigate(page);
    }

    void IRecipient<ResetVfrLightboardMessage>.Receive(ResetVfrLightboardMessage message)
    {
        // Invoke blocks until the reset has run on the UI thread.
        if (!Dispatcher.CheckAccess())
            Dispatcher.Invoke(new System.Action(Reset));
        else
            Reset();
    }

    private void WebBrowser_Navigating(object? sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
    {
        // Every navigation with a URI is cancelled, so the browser keeps its content. Only
        // absolute URIs are then opened through the shell, and relative ones are simply dropped.
        e.Cancel = e.Uri is not null;
        var uri = e.Uri;
        
        if (uri is null)
            return;

        if (uri.IsAbsoluteUri)
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
    }

    private void Reset()
    {
        // Steps back one journal entry at a time until the first page is current.
        while (frame.CanGoBack)
        {
            frame.GoBack();
        }
    }
}
