/*
 * Event arguments that carry one UsbDeviceChangeEvent value, are created only within this
 * assembly, and print that value from ToString.
 */
using System;

namespace INPUT.UsbMonitor;

public class UsbEventArgs : EventArgs
{
    internal UsbEventArgs(UsbDeviceChangeEvent action)
    {
        Action = action;
    }

    public UsbDeviceChangeEvent Action { get; }

    public override string ToString() => $"{Action}";
}
