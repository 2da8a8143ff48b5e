/*
 * Hosts the overlay image, undoing the monitor's DPI scaling on it so it keeps its pixel size,
 * letting it be dragged with the left button, and keeping the window out of minimized or maximized
 * state.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace INPUT.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OverlayWindow.xaml
    /// </summary>
    internal partial class OverlayWindow
    {
        /// <summary>
        /// Creates a new transparent overlay window.
        /// </summary>
        public OverlayWindow()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            // Watches WindowStateProperty through its descriptor, so every state change reaches
            // OnWindowStateChanged.
            DependencyPropertyDescriptor
                .FromProperty(WindowStateProperty, typeof(Window))
                .AddValueChanged(this, OnWindowStateChanged);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked after the first load; later rescaling comes from OnDpiChanged.
            Loaded -= OnLoaded;
            ScaleImage();
        }

        protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
        {
            base.OnDpiChanged(oldDpi, newDpi);
            ScaleImage();
        }

        private void OnWindowStateChanged(object? sender, EventArgs e)
        {
            // Any minimize or maximize is reverted here at once.
            WindowState = WindowState.Normal;
        }

        private void OnImageMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void ScaleImage()
        {
            // get the scaling factor of the current monitor
            var source = PresentationSource.FromVisual(this);
            // M11 is the horizontal device scale, e.g. 1.5 at 144 DPI; before a presentation
            // source exists it is null and 1 is used.
            double? scalingFactor = source?.CompositionTarget?.TransformToDevice.M11;
            
            // scale the image inversely so that it will appear 1:1 based on pixels
            var inverseScalingFactor = 1 / scalingFactor.GetValueOrDefault(1);
            // At 1.5 the image is scaled by about 0.667, cancelling the device scaling.
            OverlayImage.LayoutTransform = new ScaleTransform(inverseScalingFactor, inverseScalingFactor);
        }
    }
}
