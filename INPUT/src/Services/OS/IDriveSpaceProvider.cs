/*
 * Checks whether a named drive exists and reports its free bytes.
 */
namespace INPUT.Services.OS;

public interface IDriveSpaceProvider
{
    bool Exists(string driveName);
    long GetFreeBytes(string driveName);
}
