using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using INPUT.Lib.Services;
using INPUT.Services;
using NLog;

namespace INPUT.Migrations;

/// <summary>
/// It renames HardwareId.txt -> {VolumeId} for encrypted content
/// </summary>
internal class MigrateHardwareIdToVolumeId : IMigration<object>
{
    private static Logger Logger { get; } = LogManager.GetCurrentClassLogger();
    private static readonly Regex _VolumeIdRegex = new(@"VolumeSerialNumber\s*:\s*([0-9A-F-]+)");

    public int Version => 3;

    /// <summary>
    /// The item argument is not used. Every failure is caught and logged so start-up carries on,
    /// and the file keeps its old name.
    /// </summary>
    public async Task Run(object item)
    {
        try
        {
            // The old file lives in common app data under a fixed name. Only its name changes; the
            // directory stays the same.
            var hardwareIdFilePath = Path.Combine(PathManager.InputCommonAppDataPath, SecureStorageService.HardwareIdFileName);
            var hardwareIdFile = new FileInfo(hardwareIdFilePath);
            // When the old file is absent there is nothing to rename, for example on a fresh
            // install or after an earlier run.
            if (hardwareIdFile.Exists)
            {
                var volumeId = await GetVolumeIdAsync();
                // Null or blank means no serial was read. Renaming to an empty name would throw,
                // so the old file is left in place.
                if (string.IsNullOrWhiteSpace(volumeId))
                {
                    Logger.Error("Could not read volume id from C:\\. The HardwareId file cannot be renamed.");
                }
                else
                {
                    // The new name is the serial alone, with no extension, in the same folder as
                    // the old file.
                    var volumeIdFilePath = Path.Combine(Path.GetDirectoryName(hardwareIdFilePath), volumeId);

                    // Check just in case the volume id file was created by another instance of the app before we start this migration.
                    if (!File.Exists(volumeIdFilePath))
                        hardwareIdFile.MoveTo(volumeIdFilePath);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Could not migrate the HardwareIdFileName to VolumeId file name");
        }
    }

    /// <summary>
    /// Gets the volume id from the C:\ volume
    /// </summary>
    /// <returns>Returns the volume id from the C:\ volume.
    /// If it cannot be read, returns null</returns>
    private static async Task<string> GetVolumeIdAsync()
    {
        // Use cmd.exe and "fsutil fsinfo volumeinfo c:" to get the volume id
        // Example output
        //    C:\WINDOWS\system32>fsutil fsinfo volumeinfo c:\
        //
        //    Volume Name : AceDataManager 1.0.0
        //    Volume Serial Number : 0x7213e1cb
        //    Max Component Length : 255
        //    File System Name : NTFS
        //
        //    Is ObjectId Present : Yes
        //    Supports Object Ids : Yes
        //    Supports Hard Links : Yes
        //    Supports Open By FileID : Yes
        //
        //    Supports Sparse Files : Yes
        //    Supports Reparse Points : Yes
        //    Supports Object Identifiers : Yes
        //    Supports Encryption : Yes
        //    Supports Compression : Yes
        //    Supports Block Refcounting : Yes
        //    Supports POSIX Unlink/Rename Semantics : Yes
        //    Supports Nonresident Attribute In ExternalStream : Yes
        //    Supports Volume Level Failover : Yes
        //    Supports Pinning : Yes
        //    Supports Hard Link Info : Yes
        //    Supports StorageTier(SMR) Info : No
        //    Supports StorageTier(DAX) Info : Yes
        //    DAX Memory Mapping : Yes
        //    Supports Case-Sensitive Name : No
        //    Supports Disk Quota Limits : Yes
        //    Supports Sparse VDL Info : No
        //    Supports 64 Bit File IDs : Yes
        //    Supports Page-Aligned IO : Yes
        //
        //    Is Read Write: No
        //    Is Dirty: No
        //    Is Trim Queue Empty: Yes
        //    Is DAX Volume: No
        //    Is DAX Memory Mapping Enabled: No
        //    Is DAX Candidate: No
        //    Is Corrupt: No
        //    Is Resize Ongoing: No
        //    Is CSV Volume: No
        //    Is Vdisk Hosting Volume: No
        //    Is Virtual Storage SpecializedProvider: Yes
        //    Is Downlevel Single Tier Volume (<= Win8.1 formatted): No
        //    Is Tiering Preserves Redundancy: No
        //    Lfs Volume State Flags: 0x00000000  
        //    Volume Softfs State Flags: 0x00000000  
        //    Volume Application Flags: 0x00000000  
        //    Volume Internal State Flags: 0x00000000  
        //    Volume Atomic Write Unit: 0x00020000  
        //    Volume Hotspot Write Unit: 0x00020000  
        //    Volume Storage Tier Size: 0x00810000  
        //    Volume Trim Granularity: 0x00100000  
        //    Volume File Quota Size => COPY_FILE_RESERVE_MINIMUM: 0x00010000  
        //    Max ExternalStream Count: 0x40000000  
        //    Total ExternalStreams created: 0x00000001  
        //    Total Opens on all ExternalStreams: 0x00000002  
        //    Volume DAX IO page size: 0x00000000 => N/A  
        //    Allocate size for resources: 0x00008000  
        //    Volume Flags2: 0x00000000  
        //    Lfs File Open Count: 0x00000000  
        //
        //    Multi-slice Enabled: No  
        //
        //    ReFS Version: 3.4
        //    ReFS Container: No
        //    ReFS DAX Volume: No
        //    ReFS Volatile Set: No
        var p = System.Diagnostics.Process.Start(new ProcessStartInfo(@"C:\Windows\system32\cmd.exe", @"/c fsutil fsinfo volumeinfo c:\")
            { RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden });
        // Process.Start can return null. That counts as an unreadable volume.
        if (p != null)
        {
            // All output is read before matching. The read completes only when the process closes
            // its output stream.
            var output = await p.StandardOutput.ReadToEndAsync();

            // Use the regular expression to extract the value
            var match = _VolumeIdRegex.Match(output);

            return match.Success
                ? Regex.Replace(match.Groups["UUID"].Value, "[^a-zA-Z0-9]", "")
                : null;
        }
        // Null tells the caller the volume id is unknown, so it logs the problem and keeps the old
        // file.
        return null;
    }
}
