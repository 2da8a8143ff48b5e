using INPUT.Lib.Extensions;

namespace INPUT.ViewModels.Dialogs;

/// <summary>
/// Metadata keys a map capture insists on. The incident location is the location the capture fills in.
/// </summary>
internal static class AppMetadataDefinition
{
    public const string CaseNumberMetadataKeyString = "2C229AC7-AAA2-4220-B65F-7F83EB36E93C";
    public const string IncidentNameMetadataKeyString = "00BC6217-47BB-4E0F-9DEB-895F5D4F14D5";
    public const string IncidentLocationTimestampMetadataKeyString = "CE9B764B-56A4-474B-8BEC-F74B5118C982";
    public const string DepartmentMetadataKeyString = "41D827A7-1DD5-414F-A947-4B0047C4AF44";
    public const string IncidentLocationMetadataKeyString = MetadataKey.LocationLatLong;
}
