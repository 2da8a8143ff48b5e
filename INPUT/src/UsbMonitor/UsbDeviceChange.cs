using ClosedXML.Excel;

namespace INPUT.UsbMonitor
{
    /// <summary>
    /// Values match Windows WM_DEVICECHANGE codes, e.g. 0x8000 is device arrival; Changed is 7.
    /// </summary>
    public enum UsbDeviceChangeEvent
    {
        Arrival = 0x8000,       // System detected a new device        
        QueryRemove = 0x8001,  // Wants to remove, may fail        
        QueryRemoveFailed = 0x8002,  // Removal cancelled        
        RemovePending = 0x8003,  // About to remove, still avail.        
        RemoveComplete = 0x8004,  // Device has been removed        
        Changed = 7,
    }

    /// <summary>
    /// Values match the device broadcast DBT_DEVTYP codes; 1 and 4 are not listed.
    /// </summary>
    public enum UsbDeviceType
    {
        OEM = 0,
        Volume = 2,
        Port = 3,
        DeviceInterface = 5,
        Handle = 6
    }
}
