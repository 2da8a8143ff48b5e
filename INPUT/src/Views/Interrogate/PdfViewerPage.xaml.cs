using System;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm;
using INPUT.Converters;
using INPUT.Lib;
using INPUT.Lib.FileList;
using INPUT.ViewModels;
using INPUT.ViewModels.Interrogate;
using Microsoft.Web.WebView2.Core;

namespace INPUT.Views.Interrogate;

/// <summary>
/// Interaction logic for PdfViewerPage.xaml
/// </summary>
public partial class PdfViewerPage
{
	private readonly ITempFileManager _TempFileManager;
	public PdfViewerPage()
	{
		InitializeComponent();
		Loaded += PdfViewerPage_Loaded;

		if (WpfMvvmExtensions.IsInDesignMode)
			return;
		
		_TempFileManager = Locator.GetRequiredService<ITempFileManager>();
	}

	private async void PdfViewerPage_Loaded(object sender, RoutedEventArgs e)
	{
		try
		{
			// The Loaded event can fire again each time the page re-enters the visual tree, so the
			// handler detaches itself to build the WebView2 environment only once.
			Loaded -= PdfViewerPage_Loaded;

			// This passes the culture's two-letter code (for example "de") so the viewer's
			// built-in UI follows the application language.
			var options = new CoreWebView2EnvironmentOptions(language: System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
			// The continuations stay on the UI thread (ConfigureAwait(true)) because `webView` is
			// touched after each await; `_TempFileManager` is null in design mode.
			var env = await CoreWebView2Environment.CreateAsync(userDataFolder: _TempFileManager?.GetTempDirectory(), options: options).ConfigureAwait(true);
			await webView.EnsureCoreWebView2Async(env).ConfigureAwait(true);

			// Source is bound only after initialization, so no navigation starts before the custom
			// environment is in place; a null PdfUrl shows a blank page.
			webView.SetBinding(Microsoft.Web.WebView2.Wpf.WebView2.SourceProperty,  new System.Windows.Data.Binding("PdfUrl") { Mode = System.Windows.Data.BindingMode.OneWay, TargetNullValue = new Uri("about:blank") });
		}
		catch
		{ 
			// ignored
		}
	}

	private void webView_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
	{
		// The view model's own Source is the only address allowed to load in place.
		if (DataContext is not PdfViewerViewModel vm)
			return;

		if (e.Uri == vm.Source?.AbsoluteUri)
			return;

		// Any other navigation, such as a link clicked inside the PDF, is cancelled and handed to
		// the view model when it parses as an absolute URI.
		e.Cancel = true;
		// Interrogate pdfs in step
		if (Uri.TryCreate(e.Uri, UriKind.Absolute, out var uriOut))
			vm.TryInterrogate(uriOut);
	}

	private void webView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
	{
		var settings = webView.CoreWebView2.Settings;
		// These settings take effect only once the core exists, which is why they are set in this
		// handler rather than the constructor.
		settings.HiddenPdfToolbarItems =
			CoreWebView2PdfToolbarItems.Print |        // Print
			CoreWebView2PdfToolbarItems.Save |         // Save
			CoreWebView2PdfToolbarItems.SaveAs |       // Save as
			CoreWebView2PdfToolbarItems.PageLayout |   // Page layout
			CoreWebView2PdfToolbarItems.FullScreen |   // Full screen
			CoreWebView2PdfToolbarItems.MoreSettings;  // More settings
		settings.AreDefaultContextMenusEnabled = false;
		settings.AreDevToolsEnabled = true;
		settings.AreBrowserAcceleratorKeysEnabled = false;
		settings.IsStatusBarEnabled = false;
		settings.IsZoomControlEnabled = false;
		settings.IsSwipeNavigationEnabled = false;

		//WebMessage
		settings.IsWebMessageEnabled = true;
		settings.IsScriptEnabled = true;
		webView.CoreWebView2.WebMessageReceived += CoreWebView2OnWebMessageReceived;
	}

	private async void CoreWebView2OnWebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
	{
		try
		{
			using var doc = System.Text.Json.JsonDocument.Parse(e.WebMessageAsJson);
			var root = doc.RootElement;
			// Only messages shaped like {"type":"pt-keyup","key":<virtual-key code>} are handled;
			// anything else returns quietly.
			if (root.TryGetProperty("type", out var typeElem) == false || typeElem.GetString() != "pt-keyup")
				return;

			var vm = (DataContext as IHandleKeyPress);
			if (vm is null)
				return;
			
			// If `key` is missing or not an integer, this throws into the catch and the key press
			// is dropped.
			var keyElem = root.GetProperty("key");
			// This converts a Windows virtual-key code (for example 0x25 becomes Key.Left) into a
			// KeyDown event with a zero timestamp for the view model.
			var arg = new KeyEventArgs(InputManager.Current.PrimaryKeyboardDevice, PresentationSource.FromVisual(webView), 0, KeyInterop.KeyFromVirtualKey(keyElem.GetInt32()))
			{
				RoutedEvent = Keyboard.KeyDownEvent,
			};
			await vm.OnKeyPress(arg);
		}
		catch
		{
			// ignored
		}
	}

	private void webView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e) => webView.CoreWebView2.ExecuteScriptAsync("""  """);
}

/// <summary>
/// Values that are not a PlaybackSpeed are returned unchanged.
/// </summary>
public class PlaybackSpeedConverter() : MarkupValueConverter
{
	/// <summary>
	/// Shows a playback speed as its rate multiplier, e.g. Speed3 as "4x".
	/// </summary>
	public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
		value is INPUT.ViewModels.Ffplay.PlaybackSpeed speed
			? string.Format(culture, "{0}x", INPUT.ViewModels.Ffplay.PlaybackSpeedExtensions.GetSpeedRatio(speed))
			: value;
}
