/*
 * Finds removable drives that carry licence material and describes the physical USB device behind
 * each one. GetUsbDongles scans each ready removable drive's root for .mdb and .norderio files.
 * For a drive with either kind, GetDriveInfo walks WMI from the logical disk through its partition
 * to the disk drive. GetDongleInfoFromManagementBaseObject then builds the record from that disk
 * drive's properties and replaces the serial when it has an unexpected shape. An exception on one
 * drive is logged and only that drive is left out, so the scan continues.
 */
using INPUT.Common.Licensing;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using INPUT.Common.Licensing;

namespace INPUT.Services
{
    public class UsbLicensingService : IUsbLicensingService
    {
        public UsbLicensingService(ILogger<UsbLicensingService> logger)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        private ILogger<UsbLicensingService> Logger { get; }

        /// <summary>
        /// A drive counts as a dongle when its root holds a .mdb database, .norderio licence files, or
        /// both. Drives that are not ready are skipped before any file access.
        /// </summary>
        public IReadOnlyList<UsbDongleInfo> GetUsbDongles()
        {
            var list = new List<UsbDongleInfo>();
            var removableDrives = DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Removable && x.IsReady);
            foreach (var removableDrive in removableDrives)
            {
                try
                {
                    var accessDatabase = removableDrive.RootDirectory.GetFiles("*.mdb", SearchOption.TopDirectoryOnly);
                    var hasAccessDatabase = accessDatabase.Length > 0;
                    var hasLicenseFiles = removableDrive.RootDirectory.EnumerateFiles("*.norderio", SearchOption.TopDirectoryOnly).Any();
                    // Only a drive with .norderio files and no .mdb database is flagged as needing
                    // activation; a drive with both is not.
                    var needsActivation = !hasAccessDatabase && hasLicenseFiles;
                    if (!hasAccessDatabase && !hasLicenseFiles)
                    {
                        continue;
                    }

                    var driveInfo = GetDriveInfo(removableDrive);
                    if (driveInfo != null)
                    {
                        // Licenses holds only the .mdb files. It is an empty array when a dongle
                        // has .norderio files alone.
                        list.Add(driveInfo with
                        {
                            NeedsActivation = needsActivation,
                            Licenses = accessDatabase
                        });
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogWarning(ex, "Error enumerating removable drive {DriveName}");
                }
            }

            return list;
        }

        private static UsbDongleInfo? GetDriveInfo(DriveInfo removableDrive)
        {
            // query WMI 
            using var logicalDrive = new ManagementObject($@"Win32_LogicalDisk.DeviceID=""{removableDrive.RootDirectory.Name.Trim('\\')}""");
            // The WMI key is the drive root without its trailing backslash, so E:\ becomes
            // DeviceID "E:". Only the first disk drive found under the first partition that has
            // one is used. Null is returned when WMI relates no partition or drive.
            foreach (var partition in logicalDrive.GetRelated("Win32_DiskPartition").OfType<ManagementObject>())
            {
                foreach (var mo in partition.GetRelated("Win32_DiskDrive"))
                {
                    return GetDongleInfoFromManagementBaseObject(mo, removableDrive);
                }
            }

            return null;
        }

        [SuppressMessage("ReSharper", "UseIndexFromEndExpression")]
        private static UsbDongleInfo? GetDongleInfoFromManagementBaseObject(ManagementBaseObject diskDriveMo, DriveInfo removableDrive)
        {
            UsbDongleInfo result = new UsbDongleInfo(
                diskDriveMo["Model"].ToString(),
                diskDriveMo["PNPDeviceID"].ToString(),
                diskDriveMo["Name"].ToString(),
                diskDriveMo["Caption"].ToString(),
                removableDrive.RootDirectory.Name.Trim('\\'));

            //name format:    \\.\PHYSICALDRIVE2
            var driveSerial = result.SerialNumber.Trim();
            // A serial such as 12345&0&ABC123&0 matches and is kept. Any other serial is replaced
            // by the text after the last backslash of the WMI SerialNumber, then cut before its
            // last ampersand. For example, ab\12345&0&XYZ&0 yields 12345&0&XYZ.
            if (!Regex.IsMatch(driveSerial, @"^\d{5,}&\d&[A-Z0-9]{6,}&\d$"))
            {
                string? wmiSerial = diskDriveMo["SerialNumber"].ToString();
                if (wmiSerial is not null)
                {
                    //sometimes the serial that comes from Windows is missing characters. take it out
                    //example:   Windows serial:  002001280852118000001 WMI serial:  2001280852118000001
                    driveSerial = wmiSerial.Substring(wmiSerial.LastIndexOf('\\') + 1);
                }

                result = result with
                {
                    SerialNumber = driveSerial.Substring(0, driveSerial.LastIndexOf('&'))
                };
            }

            return result;
        }
    }
}
