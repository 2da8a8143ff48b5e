/*
 * Connects a WPF window's message loop to DeviceChangeManager. The constructor hooks the window's
 * HwndSource so each window message goes to the base handler, and by default registers the handle
 * for device-change notifications. Stop and Dispose unregister, and Dispose also removes the hook.
 */
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Windows;
using System.Windows.Interop;

namespace INPUT.UsbMonitor;

public class UsbMonitorManager : DeviceChangeManager, IDisposable
{
    private readonly HwndSource? _HwndSource;

    private bool _Disposed;

    public UsbMonitorManager(Window window, bool start = true, IMessenger? messenger = null) : base(messenger)
    {
        // EnsureHandle creates the native handle if the window has not been shown yet, so
        // registration can happen before Show.
        IntPtr handle = new WindowInteropHelper(window).EnsureHandle();
        _HwndSource = HwndSource.FromHwnd(handle);
        // An hwnd(/handle) gets destroyed messes this up -> use Unregister on window closing
        _HwndSource?.AddHook(HwndHandler);
        if (start)
        {
            Register(handle);
        }
    }

    public void Stop()
    {
        Unregister();
    }

    private IntPtr HwndHandler(nint hwnd, int msg, nint wparam, nint lparam, ref bool handled)
    {
        HwndHandler(this, hwnd, msg, wparam, lparam);
        // Returning zero without setting handled lets WPF keep processing every message.
        return IntPtr.Zero;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_Disposed)
        {
            // Free any other managed objects here.
            if (disposing)
            {
                Unregister();
                _HwndSource?.RemoveHook(HwndHandler);
            }

            _Disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
