using System.IO;

using INPUT.Common.Utilities;

namespace INPUT.Common.Licensing;

/// <summary>
/// A removable drive that holds licence data. Id is the drive's PNP device id; its serial number is
/// the id's last part.
/// </summary>
public sealed record UsbDongleInfo(string Model, string Id, string Name, string Caption, string Path)
{
    public string SerialNumber { get; init; } = Id[(Id.LastIndexOf('\\') + 1)..];

    public bool NeedsActivation { get; init; }

    public FileInfo[] Licenses { get; init; } = [];

    public string EncryptedId => EncryptHelper.Encrypt(Id);
}
