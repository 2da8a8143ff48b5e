/*
 * WPF application object that sets up accessibility automation, themes, default fonts, the UI
 * culture and ArcGIS credentials in its constructor, then hands startup and exit to an injected
 * IApplicationStartup. OnStartup hooks the unhandled-exception handlers, which log and send
 * exceptions to telemetry, then awaits the startup object and shuts the app down if it throws.
 * ShowWindow builds the main window on the dispatcher thread, can attach a USB monitor to it, and
 * selects a tab for the requested tool once the window loads. Dispose releases that monitor.
 */
using Esri.ArcGISRuntime;

using INPUT.CommandLine;
using INPUT.Common.Telemetry;
using INPUT.Interfaces;
using INPUT.Lib.Settings;
using INPUT.Models;
using INPUT.Properties;
using INPUT.UsbMonitor;
using INPUT.Utilities;
using INPUT.ViewModels;
using INPUT.ViewModels.Tabs;
using INPUT.ViewModels.VfrLightboard;
using INPUT.Views;

using CommunityToolkit.Mvvm.Messaging;

using ControlzEx.Theming;

using MahApps.Metro.Theming;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;

using Telerik.Windows.Automation.Peers;
using Telerik.Windows.Controls;

namespace INPUT;

public partial class App:Application, IApp, IDisposable
{
    /// <summary>
    /// The constructor reads EnableAutomation from these options, and OnStartup passes them on to
    /// the startup object.
    /// </summary>
    private readonly StartupOptions      _Options;
    private readonly ITelemetry          _Telemetry;
    private readonly IApplicationStartup _ApplicationStartup;

    /// <summary>
    /// Created only by ShowWindow when its options ask for a USB dongle handler, and released in
    /// Dispose(bool).
    /// </summary>
    private UsbMonitorManager? _UsbMonitorManager;
    private bool               _Disposed;

    /// <summary>
    /// Raised at the very end of ShowWindow, after Show has returned.
    /// </summary>
    public event EventHandler? WindowShown;
    private ILogger<App> Logger
    {
        get;
    }

    public App(StartupOptions options,
               IOptionsMonitor<GeneralAppSettings> settings,
               ITelemetry telemetry,
               IApplicationStartup applicationStartup,
               IMessenger messenger,
               IConfiguration configuration,
               ILogger<App> logger)
    {
        ArgumentNullException.ThrowIfNull(messenger);

        _Options = options ?? throw new ArgumentNullException(nameof(options));
        
        ArgumentNullException.ThrowIfNull(settings);

        _Telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));

        _ApplicationStartup = applicationStartup ?? throw new ArgumentNullException(nameof(applicationStartup));

        Logger = logger ?? throw new ArgumentNullException(nameof(logger));

        ArgumentNullException.ThrowIfNull(configuration);

        // Automation is off unless the startup options turn it on.
        AutomationManager.AutomationMode = AutomationMode.Disabled;

        if(options.EnableAutomation)
        {
            AutomationManager.AutomationMode = AutomationMode.Semantic;

            // Reflection sets a non-public static field on a Telerik automation peer, and this
            // step is skipped without error when the type or field is not found.
            var type = Type.GetType("Telerik.Windows.Controls.Carousel.RadCarouselAutomationPeer, Telerik.Windows.Controls");
            if(type is not null)
            {
                var field = type.GetField("enableCarouselItemsAutomation", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if(field is not null)
                {
                    field.SetValue(null, 1);
                }
            }
        }

        // This must run before the font lookup below, which reads from the resources it loads.
        InitializeComponent();

        StyleManager.ApplicationTheme = new Windows11Theme();

        // Registers the custom MahApps library theme before ChangeTheme applies the theme name
        // stored in settings.
        ThemeManager.Current.AddLibraryTheme(new LibraryTheme(new Uri("/INPUT;component/src/Themes/MahApps.Metro.Custom.xaml", UriKind.Relative), MahAppsLibraryThemeProvider.DefaultInstance));

        ThemeManager.Current.AddLibraryTheme(new LibraryTheme(new Uri("/INPUT;component/src/Themes/MahApps.Metro.Custom.xaml", UriKind.Relative),
                MahAppsLibraryThemeProvider.DefaultInstance));

        ThemeManager.Current.ChangeTheme(settings.CurrentValue.AppTheme);

        FontFamily? fontFamily = (FontFamily?)Resources["HasSuppliedWindows11FontFamily"];

        // WPF throws if metadata for the same property and type is overridden twice, so this setup
        // can run only once per process.
        TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(fontFamily));
        TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock), new FrameworkPropertyMetadata(fontFamily));
        Control.FontFamilyProperty.OverrideMetadata(typeof(ButtonBase), new FrameworkPropertyMetadata(fontFamily));
        Windows11Palette.Palette.FontFamily = fontFamily;
        
        string appLanguageCode;
        var    languageCode = settings.CurrentValue.LanguageCode;
        // The configured code is used unless it is null, empty or the default code (compared
        // ignoring case), in which case the current culture name is used.
        if(languageCode is not null &&
           !languageCode.Equals(LanguageType.DefaultLanguageCode, StringComparison.OrdinalIgnoreCase) &&
           languageCode.Length > 0)
        {
            appLanguageCode = languageCode;
        }
        else
        {
            appLanguageCode = CultureInfo.CurrentCulture.Name;
        }

        // A code without a region gets the current culture's region added; for example, "fr" with
        // a current culture of "en-US" becomes "fr-US".
        if(!appLanguageCode.Contains('-', StringComparison.InvariantCulture))
        {
            appLanguageCode = appLanguageCode + "-" + new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
        }

        // Date and number formats are read from the current thread culture before it is replaced.
        // Only the language changes, and formatting keeps following the user's culture.
        CultureInfo cultureInfo = new(appLanguageCode)
        {
            DateTimeFormat = DateTimeFormatInfo.CurrentInfo, 
            NumberFormat = NumberFormatInfo.CurrentInfo
        };

        // The assignments run right to left, so the current culture, the UI culture and Telerik's
        // localization manager all get the same read-only culture.
        LocalizationManager.Manager.Culture = Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = CultureInfo.ReadOnly(cultureInfo);
        // Without this override, WPF elements would not use the chosen culture's IETF tag as their
        // default Language. CultureInfo.CurrentCulture here is the culture just set above.
        FrameworkElement.LanguageProperty.OverrideMetadata(
            typeof(FrameworkElement),
            new FrameworkPropertyMetadata(
                System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

        ArcGISRuntimeEnvironment.ApiKey = configuration[ConfigurationKeys.ArcGisApiKey];

        string? licenseKey = configuration[ConfigurationKeys.ArcGisLicenseKey];
        // The license is applied only when the configuration has a key for it.
        if(licenseKey is not null)
        {
            ArcGISRuntimeEnvironment.SetLicense(licenseKey);
        }
    }

    /// <summary>
    /// ConfigureAwait(true) keeps the rest of the method on the UI thread, so base.OnStartup and
    /// its Startup event run only after the startup object has finished.
    /// </summary>
    protected override async void OnStartup(StartupEventArgs e)
    {
        try
        {
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            AppEventArgs args = new(e.Args, _Options);
            await _ApplicationStartup.OnStartup(this, args).ConfigureAwait(true);
            base.OnStartup(e);
        }
        catch(Exception exception)
        {
            Logger.LogError(exception, "Error starting up.");

            _Telemetry.TrackException(exception);
            // Any failure during startup is logged and tracked, and then the application ends.
            Shutdown();
        }
    }

    private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // A thrown object that is not an Exception is only logged and never sent to telemetry.
        if(e.ExceptionObject is not Exception exception)
        {
            Logger.LogError("An unhandled exception occurred: {@Exception}", e.ExceptionObject);

            return;
        }

        _Telemetry.TrackException(exception);
        Logger.LogError(exception, "An unhandled exception occurred.");
    }

    private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Handled is left unset, so WPF still treats the exception as unhandled after it is
        // logged.
        _Telemetry.TrackException(e.Exception);
        Logger.LogError(e.Exception, "An unhandled WPF error occurred.");
    }

    protected virtual void Dispose(bool disposing)
    {
        // This guard makes repeated calls do nothing.
        if(_Disposed)
        {
            return;
        }

        if(disposing)
        {
            _UsbMonitorManager?.Dispose();
        }

        _Disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // The exit code is passed to the startup object before the base class raises Exit.
        _ApplicationStartup.OnExit(e.ApplicationExitCode);
        base.OnExit(e);
    }

    public void ShowWindow(StartupOptions startupOptions)
    {
        ArgumentNullException.ThrowIfNull(startupOptions);

        // Calls from other threads are re-run synchronously on the dispatcher thread, which owns
        // the window.
        if(!Dispatcher.CheckAccess())
        {
            Dispatcher.Invoke(() => ShowWindow(startupOptions));
            return;
        }

        MainWindow = new MainWindow();

        if(startupOptions.RegisterUsbDongleHandler)
        {
            _UsbMonitorManager = new UsbMonitorManager(MainWindow, true, null);
        }

        MainWindow.Loaded += (sender, args) =>
        {
            // Tab selection waits for Loaded, and nothing is selected unless the DataContext is a
            // MainWindowViewModel.
            if(sender is not Window window) return;

            if(window.DataContext is not MainWindowViewModel mainWindowViewModel) return;

            // Tool is compared with enum member names, and any other value keeps the default tab.
            switch (startupOptions.Tool)
            {
                case nameof(ToolOption.LightBoard):
                    mainWindowViewModel.TrySelectTab<VfrLightboardViewModel>();
                    break;
                case nameof(ToolOption.Workflow):
                    mainWindowViewModel.TrySelectTab<WorkflowTabViewModel>();
                    break;
            }
        };

        MainWindow.Show();
        WindowShown?.Invoke(this, EventArgs.Empty);
    }
}
