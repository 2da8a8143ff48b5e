using System.IO;
using System.Text;

using INPUT.Utilities;

using Microsoft.Extensions.Logging;

namespace INPUT.Authentication;

/// <summary>
/// Produces a per-volume hardware ID that stays the same across runs as long as the stored GUID
/// file stays unchanged.
/// </summary>
public class DeviceInformation : IDeviceInformation
{
    private IVolumeInformation VolumeInformation { get; }
    private ILogger Logger { get; }
    private string? _VolumeId;

    public DeviceInformation(
        IVolumeInformation volumeInformation, 
        ILogger<DeviceInformation> logger)
    {
        VolumeInformation = volumeInformation ?? throw new ArgumentNullException(nameof(volumeInformation));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public string? GetHardwareId()
    {
        try
        {
            var hardwareIdFile = GetHardwareIdFile();

            // Make sure the parent directory exists so that our GUID's file can be persisted.
            hardwareIdFile.Directory?.Create();

            // Only create the HardwareId file if it doesn't already exist.
            // We don't want this value to change since we're assuming the user has already
            // accepted a license for it to work.
            Guid id;
            // A missing file and a file whose text doesn't parse as a GUID are both replaced by a
            // fresh GUID, which changes the resulting ID.
            if (hardwareIdFile.Exists is false ||
                Guid.TryParse(
                    File.ReadAllText(
                        path: hardwareIdFile.FullName),
                        out id) is false)
            {
                id = Guid.NewGuid();

                File.WriteAllText(
                    path: hardwareIdFile.FullName,
                    contents: id
                        .ToString());
            }

            // The "N" format gives 32 hex digits with no hyphens, so every character can be
            // sampled.
            var cleansedGuidString = id.ToString("N");

            // Keeps the characters at even indices (0, 2, 4, …), so 32 digits become 16.
            var cleansedSerialNumber = new string(
                value: cleansedGuidString
                    .Where(
                        predicate: (_, i) => i % 2 is 0)
                    .ToArray());

            // Base64 of the 16 ASCII bytes gives a 24-character string ending in "==".
            return Convert.ToBase64String(
                Encoding.UTF8.GetBytes(
                    s: cleansedSerialNumber));
        }
        catch (Exception ex)
        {
            // Any failure, including a failure reading the volume serial number or writing the
            // file, is logged and returns null instead of throwing.
            Logger.LogInformation(
                ex, 
                message: "Error processing HardId or creating one.");
            return null;
        }
    }

    private FileInfo GetHardwareIdFile()
    {
        // We're not using User App Data because that roams from machine to machine (for users that are in a domain)
        var parentDirectoryPath = INPUT.Lib.Services.PathManager.InputCommonAppDataPath;

        // Our file name is per volume so we don't have to worry about
        // breaking a user's license if we ever have to change our
        // serial number aggregation.
        var fileName = GetVolumeId();

        var filePath = Path.Combine(
            path1: parentDirectoryPath,
            path2: fileName);

        return new FileInfo(
            fileName: filePath);
    }

    /// <summary>
    /// The serial number is read once per instance and cached, so every later call resolves to the
    /// same file.
    /// </summary>
    private string GetVolumeId()
    {
        return _VolumeId 
            ??= VolumeInformation.SerialNumber;
    }
}
