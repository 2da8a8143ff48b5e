/*
 * Contract that supplies a hardware id string through GetHardwareId.
 */
namespace INPUT.Authentication;

public interface IDeviceInformation
{
    string GetHardwareId();
}
