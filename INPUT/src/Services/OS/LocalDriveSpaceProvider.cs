/*
 * Reports whether a named drive exists, matching the name exactly, and how many bytes are free on
 * it for the current user.
 */
using System.IO;

namespace INPUT.Services.OS;

public class LocalDriveSpaceProvider : IDriveSpaceProvider
{
    public bool Exists( string driveName ) =>
        Array.Exists( DriveInfo.GetDrives(), drive => drive.Name == driveName );

    public long GetFreeBytes( string driveName ) => new DriveInfo( driveName ).AvailableFreeSpace;
}
