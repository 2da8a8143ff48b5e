using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Common.Telemetry;
using INPUT.Controls;
using INPUT.Messages;
using INPUT.Properties;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.Mapping;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Tabs;
using INPUT.Views.Interrogate;
using INPUT.Views.Interrogate.Presenter;
using INPUT.Views.Mapping;
using MahApps.Metro.Controls;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Telerik.Windows.Documents.Model;

namespace INPUT.Views.Tabs
{
    /// <summary>
    /// Interaction logic for InterrogateTabView.xaml
    /// </summary>
    public partial class InterrogateTabView
        : Page,
          IRecipient<RequestInterrogateMessage>,
          IRecipient<MetadataWindowIsClosingMessage>,
          IRecipient<InterrogatePlaylistItem>
    {
        /// <summary>
        /// Gets the view data context.
        /// </summary>
        private InterrogateTabViewModel ViewModel => DataContext as InterrogateTabViewModel;


        #region Static Properties

        public static RoutedCommand ToggleFullScreenCommand { get; } = new();

        #endregion Static Properties


        #region Private Fields

        private readonly IMessenger _Messenger;
        private readonly ILocalizer _StringLocalizer;
        private readonly ITelemetry _Telemetry;

        private bool _IsInterrogateRedock = false;
        private bool _IsMetadataWindowRedocking = false;

        #endregion Private Fields


        #region Dependency Properties

        public static readonly DependencyProperty FlyoutStateProperty = DependencyProperty.Register(nameof(FlyoutState), typeof(OpenedFlyout), typeof(InterrogateTabView), new PropertyMetadata(OpenedFlyout.None));

        #endregion Dependency Properties


        #region Constructors

        public InterrogateTabView() : this(null, null, null)
        {
            // Initialize UI components.
            InitializeComponent();
        }

        /// <summary>
        /// The public constructor passes null for every dependency, so each one here is resolved
        /// from Lib.Locator. Tests or other callers can supply their own instances instead.
        /// </summary>
        private InterrogateTabView(IMessenger messenger = null, ILocalizer stringLocalizer = null, ITelemetry telemetry = null)
        {
            // Prepare messaging.
            _Messenger = messenger ?? Lib.Locator.GetRequiredService<IMessenger>();
            // RegisterAll subscribes every IRecipient interface this page implements. The
            // registrations below add handlers that are not expressed through IRecipient.
            _Messenger.RegisterAll(this);

            // Ensure component is fully loaded before performing any further operation.
            Loaded += InterrogateTabView_Loaded;

            // Register a messages.
            _Messenger.Register<InterrogateTabView, InterrogatedFileRemovedMessage>(this, static (x, _) => x.CloseMetadataFlyout());
            _Messenger.Register<CaptureVideoAnnotationsMessage>(this, CaptureVideoAnnotations);

            // Bind view model click event to class to add/remove window level
            // click events on data context changed.
            DataContextChanged += InterrogateTabView_DataContextChanged;

            // Prepare with localized strings.
            _StringLocalizer = stringLocalizer ?? Lib.Locator.GetRequiredService<ILocalizer>();

            // Initialize commands and dependencies.
            _Telemetry = telemetry ?? Lib.Locator.GetRequiredService<ITelemetry>();
        }

        #endregion Constructors


        #region Private Properties
        Action EraseAll
        { get; set; }


        #endregion Private Properties

        #region Event Handling

        /// <summary>
        /// Standard event handling for a view data context changing.
        /// </summary>
        /// <param name="sender"> The control causing this event to be fired. </param>
        /// <param name="e"> Contains both the new and old values for control. </param>
        private void InterrogateTabView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removeable the property change of the view model (this may not be needed, but does remove the event from the view model properly).
            if (e.OldValue is INotifyPropertyChanged notifyPropertyChanged)
            {
                notifyPropertyChanged.PropertyChanged -= ViewModel_PropertyChanged;
            }

            // Drop the handlers registered on the previous view model's channel.
            if (e.OldValue is InterrogateTabViewModel oldViewModel)
            {
                _Messenger.UnregisterAll(this, oldViewModel.MessengerId);
            }

            // Ensure the data context is set.
            if (ViewModel is InterrogateTabViewModel interrogateTabViewModel)
            {
                // These handlers are registered on the view model's MessengerId channel. Only
                // snap-to, go-to and step-interval messages sent with that token reach this page,
                // so two tabs do not react to each other's dialogs.
                _Messenger.Register<InterrogateTabView, SnapToMessage, Guid>(this, interrogateTabViewModel.MessengerId, (x, m) => x.ReceiveSnapToMessage(m));
                _Messenger.Register<InterrogateTabView, GoToViewModel, Guid>(this, interrogateTabViewModel.MessengerId, (x, m) => x.ReceiveGoToMessage(m));
                _Messenger.Register<InterrogateTabView, StepIntervalViewModel, Guid>(this, interrogateTabViewModel.MessengerId, (x, m) => x.ReceiveStepIntervalMessage(m));
                // This is detached again in the old-value branch above, so only the current view
                // model drives annotation clearing.
                interrogateTabViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }
        /// <summary>
        /// Erases every annotation on the frame canvas from any thread. It does nothing once the
        /// dispatcher has begun shutting down. The OperationCanceledException that Invoke can raise
        /// while shutdown is in progress is swallowed.
        /// </summary>
        void Clear()
        {
            if (Dispatcher.HasShutdownStarted)
                return;
            try
            {
                // The erase delegate is created once and cached in EraseAll, so repeated frame
                // changes reuse the same delegate.
                Dispatcher.Invoke(EraseAll ??= delegate { FrameAnnotationCanvas.EraseAllCommand.Execute(null, this); });
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Annotations belong to a single frame. Moving to another frame erases them. Changing the
        /// evidence also erases them and drops the drawing mode back to None.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InterrogateTabViewModel.CurrentFrame))
            {
                Clear();
                // Returns here so a frame change does not also reset the drawing mode.
                return;
            }
            if (e.PropertyName == nameof(InterrogateTabViewModel.SelectedEvidence))
            {
                Clear();
                FrameAnnotationCanvas.SetModeCommand.Execute(AddDrawingMode.None, this);
            }

        }

        /// <summary>
        /// Provides features for subscribing to <see cref="E:System.Windows.FrameworkElement.Loaded" /> event, and prepare visual state for the page.
        /// </summary>
        /// <param name="sender"> The control causing this event to be fired. </param>
        /// <param name="e"> <see cref="RoutedEventArgs" /> class for the event. </param>
        private void InterrogateTabView_Loaded(object sender, RoutedEventArgs e)
        {
            // The default setting of this view is with all flyouts hidden, and prepare to fill the column.
            ToggleFlyoutVisualState(OpenedFlyout.None);
        }

        /// <summary>
        /// Hiding the left and right compass indicators means a dragged pane cannot be docked to
        /// either side.
        /// </summary>
        private void PreviewShowCompass(object sender, Telerik.Windows.Controls.Docking.PreviewShowCompassEventArgs e)
        {
            e.Compass.IsLeftIndicatorVisible = false;
            e.Compass.IsRightIndicatorVisible = false;
        }

        /// <summary>
        /// Handles the <see cref="ButtonBase.Click" /> event of the <see cref="btnViewMetadata" /> control.
        /// </summary>
        /// <param name="sender"> The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e"> The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ToggleMetadata_Click(object sender, RoutedEventArgs e) => ToggleFlyoutVisualState(OpenedFlyout.Metadata);

        /// <summary>
        /// Handles the <see cref="ButtonBase.Click" /> event of the <see cref="btnViewMap" /> control.
        /// </summary>
        /// <param name="sender"> The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e"> The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ToggleMap_Click(object sender, RoutedEventArgs e) => ToggleFlyoutVisualState(OpenedFlyout.Map);

        /// <summary>
        /// Handles the <see cref="ButtonBase.Click" /> event of the <see cref="btnMetadata" /> control.
        /// </summary>
        /// <param name="sender"> The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e"> The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ToggleWindow_Click(object sender, RoutedEventArgs e)
        {
            // The same button opens the metadata window or closes it. A close counts as a redock
            // only when it comes from btnMetadata, so the previous flyout is restored only in that
            // case.
            switch (FlyoutState)
            {
                case OpenedFlyout.Window:
                    _IsInterrogateRedock = sender == btnMetadata;
                    CloseMetadataWindow();
                    break;

                default:
                    _IsInterrogateRedock = false;
                    OpenMetadataWindow();
                    ToggleFlyoutVisualState(OpenedFlyout.Window);
                    break;
            }
        }

        #endregion Event Handling


        #region Public Methods

        /// <summary>
        /// Selecting the flyout that is already open closes it. For example, with Map open,
        /// selecting Map again sets the state to None. The map view model is disposed on every
        /// call, whatever flyout is chosen.
        /// </summary>
        public void ToggleFlyoutVisualState(OpenedFlyout openedFlyout)
        {
            Dispatcher.Invoke(() =>
            {
                if (MapContainer.DataContext is IDisposable mapViewModel)
                {
                    mapViewModel.Dispose();
                }

                if (FlyoutState == openedFlyout)
                {
                    openedFlyout = OpenedFlyout.None;
                }

                // Window is stored as the current state but never as the previous one.
                // PreviousOpenedFlyoutState therefore always names a docked panel that can be
                // restored on redock.
                FlyoutState = openedFlyout;

                if (openedFlyout == OpenedFlyout.Window)
                {
                    return;
                }

                PreviousOpenedFlyoutState = openedFlyout;
            });
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Closes any opened flyout.
        /// </summary>
        private void CloseMetadataFlyout() => ToggleFlyoutVisualState(OpenedFlyout.None);

        public OpenedFlyout FlyoutState
        {
            get => (OpenedFlyout)GetValue(FlyoutStateProperty);
            set => SetValue(FlyoutStateProperty, value);
        }

        /// <summary>
        /// Opens the metadata window, or activates it when it is already open, bound to the view's data context.
        /// </summary>
        private void OpenMetadataWindow()
        {
            // At most one metadata window is kept. If one already exists, it is brought to the
            // front instead of a second being opened. SingleOrDefault throws if more than one
            // exists.
            if (Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x is MetadataWindow) is { } window)
            {
                window.Activate();
                return;
            }


            var metadataWindow = new MetadataWindow
            {
                Messenger = _Messenger,
                Width = 800,
                Height = 700,
                DataContext = DataContext
            };

            // The window starts owned by the active window, or by the main window, so it first
            // appears above the application.
            metadataWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow;
            metadataWindow.SetBinding(
                Window.TitleProperty,
                new Binding(nameof(InterrogateTabViewModel.SelectedEvidenceTitle))
                {
                    StringFormat = _StringLocalizer.GetString(LocalizationKey.InterrogateTabViewModel_FlyOut_Title_Text)
                });

            // On the first activation the owner is released (see MetadataWindow_Activated). After
            // that the window moves, minimizes and closes independently of its owner.
            metadataWindow.Activated += MetadataWindow_Activated;
            metadataWindow.Closed += MetadataWindow_Closed;
            // Tab index 1 is chosen only when the Map flyout was the last one open; any other
            // flyout opens tab 0.
            metadataWindow.MetadataWindowTabControl.SelectedIndex = PreviousOpenedFlyoutState == OpenedFlyout.Map ? 1 : 0;

            _Telemetry.TrackPageView(nameof(MetadataWindow));
            metadataWindow.Show();
        }

        /// <summary>
        /// Closes the metadata window when it is open.
        /// </summary>
        private static void CloseMetadataWindow()
        {
            // Does nothing when no metadata window is open.
            if (Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x is MetadataWindow) is { } window)
            {
                window.Close();
                return;
            }
        }

        private OpenedFlyout PreviousOpenedFlyoutState { get; set; }

        /// <summary>
        /// Runs once per window. The handler unsubscribes itself before clearing Owner.
        /// </summary>
        private static void MetadataWindow_Activated(object sender, EventArgs e)
        {
            if (sender is Window window)
            {
                window.Activated -= MetadataWindow_Activated;
                window.Owner = null;
            }
        }

        /// <summary>
        /// The flags read here are set by MetadataWindowIsClosingMessage and by ToggleWindow_Click
        /// before the window closes. Without a redock, or with no previous flyout, every flyout
        /// ends up closed.
        /// </summary>
        private void MetadataWindow_Closed(object sender, EventArgs e)
        {
            // When the metadata window is closed by redocking, the previous flyout is opened.
            ToggleFlyoutVisualState(
                PreviousOpenedFlyoutState != OpenedFlyout.None &&
                (_IsMetadataWindowRedocking ||
                _IsInterrogateRedock)
                ? PreviousOpenedFlyoutState
                : OpenedFlyout.None);

            // The handlers are detached so the closed window is not kept alive by this page.
            if (sender is MetadataWindow window)
            {
                window.Closed -= MetadataWindow_Closed;
                window.Activated -= MetadataWindow_Activated;
            }
        }
        #endregion Private Methods

        #region Interface Implementations

        #region IRecipient

        /// <summary>
        /// Page state is read on the UI thread, but the map load is awaited outside
        /// Dispatcher.Invoke. The map is only reloaded for the node when the Map flyout is open and
        /// its view model is present.
        /// </summary>
        async void IRecipient<RequestInterrogateMessage>.Receive(RequestInterrogateMessage message)
        {
            var mapOpen = false;
            MapViewModel mapViewModel = null;

            Dispatcher.Invoke(() =>
            {
                mapOpen = FlyoutState == OpenedFlyout.Map;
                mapViewModel = MapContainer.DataContext as MapViewModel;
            });

            if (mapOpen && mapViewModel is not null)
            {
                await mapViewModel.LoadFromNode(message.Node);
            }
        }

        void IRecipient<InterrogatePlaylistItem>.Receive(InterrogatePlaylistItem message)
        {
            VideoPlayer.IsFullScreen = true;
            SetFlyoutVisualState(OpenedFlyout.Presenter);
        }

        /// <summary>
        /// Opens the go-to popup on the dialog model the view model sent.
        /// </summary>
        private void ReceiveGoToMessage(GoToViewModel message)
        {
            StepIntervalDialog.IsOpen = false;
            GoToDialog.DataContext = message;
            GoToDialog.IsOpen = true;
        }

        /// <summary>
        /// Opens the step-interval popup on the dialog model the view model sent.
        /// </summary>
        private void ReceiveStepIntervalMessage(StepIntervalViewModel message)
        {
            GoToDialog.IsOpen = false;
            StepIntervalDialog.DataContext = message;
            StepIntervalDialog.IsOpen = true;
        }

        /// <summary>
        /// Shows the given flyout; unlike the toggle, an already open flyout stays open.
        /// </summary>
        private void SetFlyoutVisualState(OpenedFlyout openedFlyout)
        {
            if (FlyoutState != openedFlyout)
            {
                ToggleFlyoutVisualState(openedFlyout);
            }
        }

        private void ReceiveSnapToMessage(SnapToMessage message)
        {
            // Snapping to a position closes both the go-to and step-interval popups.
            StepIntervalDialog.IsOpen = GoToDialog.IsOpen = false;
        }

        void IRecipient<MetadataWindowIsClosingMessage>.Receive(MetadataWindowIsClosingMessage message)
        {
            // This arrives before the window's Closed event. It also overwrites the previous
            // flyout with the tab the window had selected.
            _IsMetadataWindowRedocking = message.IsRedocking;
            PreviousOpenedFlyoutState = message.SelectedFlyout;
        }

        #endregion IRecipient

        #endregion Interface Implementations

        #region Command Handling

        private void ToggleFullScreen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Track telemetry.
            _Telemetry.TrackEvent(nameof(ToggleFullScreenCommand), new Dictionary<string, string>
            {
                { "Mode", "Full Screen" }
            });

            // Ensure the flyout is closed.
            if (VideoPlayer.IsFullScreen && FlyoutState == OpenedFlyout.Presenter)
            {
                // Leaving full screen with the presenter open also closes the presenter flyout.
                FlyoutState = OpenedFlyout.None;
            }

            // Notify the player to dock or undock.
            _Messenger.Send(new DockUndockPlayerMessage());
        }

        private void ToggleTranscript_Click(object sender, RoutedEventArgs e) => ToggleFlyoutVisualState(OpenedFlyout.Transcript);

        private void TogglePresenter_Click(object sender, RoutedEventArgs e) => ToggleFlyoutVisualState(OpenedFlyout.Presenter);

        /// <summary>
        /// The references list hands its selection to the view model, which jumps to a single picked subclip or marker.
        /// </summary>
        private void ReferencesList_SelectionChanged(object sender, SelectionChangedEventArgs e) => ViewModel?.SelectReferencesCommand.Execute(ReferencesList.SelectedItems);


        private void SetModeCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the first FrameAnnotationCanvas found under the page. A parameter that is not
            // an AddDrawingMode sets the mode to None.
            if (this.FindChild<FrameAnnotationCanvas>(null) is { } frameAnnotation)
            {
                frameAnnotation.Mode = (e.Parameter as AddDrawingMode?) ?? AddDrawingMode.None;
            }
        }

        private void SetInkColorCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a Color is ignored, as is a missing canvas.
            if (this.FindChild<FrameAnnotationCanvas>(null) is { } frameAnnotation && e.Parameter is Color annotationInkColor)
            {
                frameAnnotation.Foreground = new SolidColorBrush(annotationInkColor);
            }
        }

        private void SetAnnotationThicknessCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing unless the parameter is a ThicknessPicker and a canvas exists.
            if (e.Parameter is not ThicknessPicker thicknessPicker || this.FindChild<FrameAnnotationCanvas>(null) is not { } frameAnnotation)
            {
                return;
            }

            frameAnnotation.AnnotationThickness = thicknessPicker.SelectedThickness;
        }

        private void EraseAllAnnotations_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Locate the canvas, and ensure it is not null before proceeding.
            if (this.FindChild<FrameAnnotationCanvas>(null) is not { } frameAnnotation)
            {
                return;
            }

            // When the canvas is found, erase all annotations.
            frameAnnotation.EraseAll();
        }
        #region CaptureVideoAnnotations

        /// <summary>
        /// Receive the message to capture the video annotations.
        /// </summary>
        /// <param name="recipient"> The recipient of the message. </param>
        /// <param name="message"> The message to process. </param>
        private void CaptureVideoAnnotations(object recipient, CaptureVideoAnnotationsMessage message)
        {
            // The deferral is disposed only when the method ends. The sender therefore waits until
            // the file has been fully written.
            using var deferral = message.GetDeferral();
            var video = VideoPlayer.CaptureImage();
            var encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(video));
            // FileMode.Create overwrites any existing file at the path. The frame is saved as an
            // uncompressed BMP.
            using var fileStream = new FileStream(message.FilePath, FileMode.Create);
            encoder.Save(fileStream);
        }
        #endregion CaptureVideoAnnotations

        #endregion Command Handling

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // The page takes keyboard focus before handling any mouse press, so keyboard shortcuts
            // and routed commands target this page afterwards.
            if (!IsKeyboardFocused && !IsKeyboardFocusWithin)
            {
                // Ensure the page is focused before a mouse action.
                Keyboard.Focus(this);
            }

            base.OnPreviewMouseDown(e);
        }
    }
}
