/*
 * Extends WPF windows in two ways: an attached bool property, IsTransparent, whose changes set or
 * clear the WsExTransparent bit in the window's extended style through user32, and an extension
 * method that pulls a window back onto its screen's working area when less than 80% of it is
 * visible. A style change needs a native handle, so a change made before the window has one is
 * queued on SourceInitialized and applied then. NativeMethods reads the whole style word with
 * GetWindowLong and writes it back with SetWindowLong.
 */
using System.Windows;
using System.Windows.Interop;

namespace INPUT.ViewModels;

internal static class WindowMixins
{
    /// <summary>
    /// Defaults to false; every change, whether from XAML or from SetIsTransparent, goes through
    /// OnIsTransparentChanged.
    /// </summary>
    public static readonly DependencyProperty IsTransparentProperty =
        DependencyProperty.RegisterAttached(
            name         : "IsTransparent",
            propertyType : typeof(bool),
            ownerType    : typeof(WindowMixins),
            defaultMetadata: new PropertyMetadata(
                defaultValue    : false,
                propertyChangedCallback : OnIsTransparentChanged
            ));


    /// <inheritdoc cref="IsTransparentProperty"/>
    private static void OnIsTransparentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only a Window can carry the style; on any other element the value is stored but has no
        // effect.
        if (d is not Window window) return;
        if (e.NewValue is not bool isTransparent) return;

        // Until the window has a handle, the style change is deferred to
        // SourceInitialized, where the handle exists.
        if (new WindowInteropHelper(window).Handle == IntPtr.Zero)
        {
            void OnTransparentWindowSourceInitialized(object? sender, EventArgs args)
            {
                // Unhooks itself before applying, so the queued change runs only once, with the
                // value captured when the property changed.
                window.SourceInitialized -= OnTransparentWindowSourceInitialized;
                NativeMethods.SetWindowExTransparent(window, isTransparent);
            }

            // Must occur on SourceInitialized event
            window.SourceInitialized -= OnTransparentWindowSourceInitialized;
            window.SourceInitialized += OnTransparentWindowSourceInitialized;

            // Returns early so the style is not written to a zero handle.
            return;
        }

        // Can occur at anytime once the handle exists
        NativeMethods.SetWindowExTransparent(window, isTransparent);
    }


    public static void SetIsTransparent(DependencyObject element, bool value)
    {
        element.SetValue(IsTransparentProperty, value);
    }

    /// <summary>
    /// The cast is safe because the property is registered as bool with a default of false.
    /// </summary>
    public static bool GetIsTransparent(DependencyObject element)
    {
        return (bool)element.GetValue(IsTransparentProperty);
    }


    /// <summary>
    /// Make sure at least 80% of the window area is in view.
    /// This should occur after the window contents have loaded (and resized as required). 
    /// </summary>
    /// <param name="window"></param>
    public static void MoveWindowOnScreen(this Window window)
    {
        ArgumentNullException.ThrowIfNull(window);

        // The screen is found from the native handle, so the window should already have one.
        var screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);

        int deltaX = 0, deltaY = 0;
        System.Drawing.Rectangle visibleScreen;

        // Window bounds in DIPs, truncated to int; the copy made next is shrunk to the part that
        // overlaps the screen.
        var windowPos = new System.Drawing.Rectangle((int)window.Left, (int)window.Top, (int)window.Width, (int)window.Height);
        var intersectedScreen = new System.Drawing.Rectangle(windowPos.Location, windowPos.Size);

        // Scale DIP coordinates using DPI scaling.
        var source  = PresentationSource.FromVisual(window);
        // Falls back to 1.0 when the window has no presentation source or composition target yet;
        // the horizontal factor M11 is used for both axes.
        var scaling = source is { CompositionTarget: { } ct } ? ct.TransformFromDevice.M11 : 1.0;
        int Scale(int value) => (int)Math.Floor(value * scaling);

        // WorkingArea is in device pixels and leaves out the taskbar; Scale converts it to DIPs to
        // match the window bounds, e.g. at 150% M11 is 2/3, so 1920 pixels become 1280.
        visibleScreen = screen.WorkingArea;

        visibleScreen = new System.Drawing.Rectangle(Scale(visibleScreen.Left),
                                 Scale(visibleScreen.Top),
                                 Scale(visibleScreen.Width),
                                 Scale(visibleScreen.Height));

        // Intersect yields an empty rectangle when there is no overlap, so the area below is 0.
        intersectedScreen.Intersect(visibleScreen);

        // Example: a 400x300 window has an area of 120000 and is moved only when less than 96000
        // of it lies on the working area.
        if (intersectedScreen.Area() < windowPos.Area() * 0.8)
        {
            // Each delta is zero or negative: the amount by which the window overhangs on that
            // axis.
            deltaX = intersectedScreen.Width - windowPos.Width;
            deltaY = intersectedScreen.Height - windowPos.Height;

            // A window past the near edge moves forward by the overhang, otherwise it moves back;
            // e.g. working area 0 to 1000, Left 900, width 400: visible width 100, deltaX -300,
            // Left becomes 600 and ends at the edge.
            window.Left += (window.Left > visibleScreen.X) ? deltaX : Math.Abs(deltaX);
            window.Top  += (window.Top > visibleScreen.Y) ? deltaY : Math.Abs(deltaY);
        }
    }

    private static int Area(this System.Drawing.Rectangle rect)
    {
        return rect.Size.Height * rect.Size.Width;
    }


    private static class NativeMethods
    {
        private const int WsExTransparent = 0x20;
        private const int GwlExStyle      = -20;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        [System.Runtime.InteropServices.DefaultDllImportSearchPaths(System.Runtime.InteropServices.DllImportSearchPath.SafeDirectories)]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        [System.Runtime.InteropServices.DefaultDllImportSearchPaths(System.Runtime.InteropServices.DllImportSearchPath.SafeDirectories)]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        public static void SetWindowExTransparent(IntPtr hwnd, bool isTransparent = true)
        {
            // GwlExStyle selects the extended style word; all other bits are kept and only
            // WsExTransparent is set or cleared, e.g. 0x100 becomes 0x120 and back.
            var stylesBefore = GetWindowLong(hwnd, GwlExStyle);

            int stylesAfter = isTransparent is not false
                              ? stylesBefore | WsExTransparent
                              : stylesBefore & ~WsExTransparent;

            SetWindowLong(hwnd, GwlExStyle, stylesAfter);
        }

        public static void SetWindowExTransparent(Window window, bool isTransparent)
        {
            SetWindowExTransparent(new WindowInteropHelper(window).Handle, isTransparent);
        }
    }
}
