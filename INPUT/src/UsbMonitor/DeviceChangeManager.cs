using CommunityToolkit.Mvvm.Messaging;
using INPUT.Messages;
using System;
using System.Runtime.InteropServices;

namespace INPUT.UsbMonitor;

/// <summary>
/// Registers a window for USB device notifications and sends a <see cref="DongleChangedMessage"/>
/// for each device interface that arrives or is removed.
/// </summary>
public class DeviceChangeManager
{
    private const int WmDeviceChange = 0x0219;
    /// <summary>
    /// This flag tells RegisterDeviceNotification that the recipient is a window handle, so notices
    /// arrive as WM_DEVICECHANGE messages.
    /// </summary>
    private const int DeviceNotifyWindowHandle = 0;

    // GUID_DEVINTERFACE_USB_DEVICE
    private static readonly Guid UsbDeviceInterface = new("A5DCBF10-6530-11D2-901F-00C04FB951ED");

    private readonly IMessenger _Messenger;
    private IntPtr _Notification;

    public DeviceChangeManager(IMessenger? messenger)
    {
        // Without a messenger, messages go to WeakReferenceMessenger.Default, so recipients must
        // listen there.
        _Messenger = messenger ?? WeakReferenceMessenger.Default;
    }

    protected void Register(IntPtr handle)
    {
        var filter = new DevBroadcastDeviceInterface
        {
            Size = Marshal.SizeOf<DevBroadcastDeviceInterface>(),
            DeviceType = (int)UsbDeviceType.DeviceInterface,
            ClassGuid = UsbDeviceInterface
        };
        // A failed registration returns zero, which Unregister then treats as nothing to release.
        _Notification = RegisterDeviceNotification(handle, ref filter, DeviceNotifyWindowHandle);
    }

    protected void Unregister()
    {
        if (_Notification != IntPtr.Zero)
        {
            UnregisterDeviceNotification(_Notification);
            _Notification = IntPtr.Zero;
        }
    }

    protected void HwndHandler(object sender, nint hwnd, int msg, nint wparam, nint lparam)
    {
        // Some device-change messages carry no structure, so a zero lparam is skipped before
        // anything is read from it.
        if (msg != WmDeviceChange || lparam == IntPtr.Zero)
        {
            return;
        }

        var action = (UsbDeviceChangeEvent)(int)wparam;
        if (action is not (UsbDeviceChangeEvent.Arrival or UsbDeviceChangeEvent.RemoveComplete)
            || Marshal.ReadInt32(lparam, 4) != (int)UsbDeviceType.DeviceInterface)
        {
            return;
        }

        // dbcc_name follows the size, type, reserved and class guid fields; the message's serial
        // number pattern is written in lower case.
        var name = Marshal.PtrToStringUni(lparam + 12 + 16) ?? string.Empty;
        _Messenger.Send(new DongleChangedMessage(action, name.ToLowerInvariant()));
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DevBroadcastDeviceInterface
    {
        public int Size;
        public int DeviceType;
        public int Reserved;
        public Guid ClassGuid;
        /// <summary>
        /// Stands for the first character of the name at offset 28: three 4-byte ints plus the
        /// 16-byte guid.
        /// </summary>
        public short Name;
    }

    [DllImport("user32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
    private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DevBroadcastDeviceInterface filter, int flags);

    [DllImport("user32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
    private static extern bool UnregisterDeviceNotification(IntPtr handle);
}
