namespace INPUT.Lib.Common.Licensing;

/// <summary>
/// An additional attribute of a licence (read with GetAttribute, by the member's description or name).
/// </summary>
public enum LicenseAttribute
{
    CATALOG_NUMBER,
    DongleKey,
    FriendlyName,
    KEY,
    LicenseCode,
    LicenseKey,
    MODE,
    NorderioDatabaseIdentifier,
}
