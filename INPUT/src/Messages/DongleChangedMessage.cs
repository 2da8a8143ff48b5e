/*
 * Carries a USB device change event and pulls the device serial number out of the device name
 * given with it.
 */
using System.Text.RegularExpressions;

namespace INPUT.Messages;

/// <summary>
/// Mesage from the Lappy
/// </summary>
public class DongleChangedMessage(UsbMonitor.UsbDeviceChangeEvent action, string name)
{
    private readonly string _Name = name;
    public UsbMonitor.UsbDeviceChangeEvent Action { get; } = action;

    public string DeviceSerialNumber
    {
        get
        {
            // Captures the lowercase segment after '#vid_XXXX&pid_XXXX#' up to the next
            // underscore, e.g. '#vid_1234&pid_abcd#a1b2_x' yields 'a1b2'.
            Regex regex = new(
                @"(?<=#(?:vid_[0-9a-f]{4}|airspy_mini)&pid_(?:[0-9a-f]{4}|000[c|d]))#([0-9a-z&]+)(?=_.*)");

            Match match = regex.Match(_Name);

            // Yields an empty string, not null, when nothing matches.
            return match.Success ? match.Groups[1].Value : string.Empty;
        }
    }
}
