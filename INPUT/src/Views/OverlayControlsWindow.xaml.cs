using System;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;

namespace INPUT.Views
{
    /// <summary>
    /// Interaction logic for OverlayControlsWindow.xaml
    /// </summary>
    internal partial class OverlayControlsWindow : MetroWindow
    {
        /// <summary>
        /// Owned for this window's whole lifetime; it is hidden rather than closed until this
        /// window closes, so one instance serves every show.
        /// </summary>
        private readonly OverlayWindow _OverlayWindow = new();

        /// <summary>
        /// Creates a new overlay controls window.
        /// </summary>
        public OverlayControlsWindow()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;

            Loaded += OnLoaded;

            // Because the Overlay Window is critical to the presence of this window during playback,
            // this window must be cancelled on close and hidden instead so that all event handlers 
            // and DataContext bindings remain intact.
            _OverlayWindow.Closing += OverlayWindowOnClosing;
        }

        /// <summary>
        /// Closing the overlay on its own would leave this window pointing at a closed window that
        /// cannot be shown again, so closing becomes hiding.
        /// </summary>
        private void OverlayWindowOnClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            // Before we close, cancel closing to keep this window open
            e.Cancel = true;

            _OverlayWindow.Hide();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Unhook first, otherwise the handler would cancel this close too and the overlay
            // would outlive this window.
            _OverlayWindow.Closing -= OverlayWindowOnClosing;
            _OverlayWindow.Close();
            base.OnClosed(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Show on a window that is already visible does nothing, so the check only skips a
            // redundant call.
            if (!_OverlayWindow.IsVisible)
            {
                _OverlayWindow.Show();
            }

            // Showing the overlay can take activation, so focus is pulled back here for typing.
            Focus();
        }
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The overlay has no owner or visual parent here, so it does not inherit the
            // DataContext and must be handed each new value.
            _OverlayWindow.DataContext = e.NewValue;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            if (sender is not TextBox textBox)
                return;

            // Commits the text on Enter rather than waiting for focus to leave, whatever the
            // binding's update trigger is.
            var bindingExpression = BindingOperations.GetBindingExpressionBase(textBox, TextBox.TextProperty);
            // A TextBox without a binding on Text has nothing to commit.
            if (bindingExpression == null)
                return;

            bindingExpression.UpdateSource();
        }
    }
}
