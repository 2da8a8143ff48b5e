namespace INPUT.Licensing;

public partial class LicenseFileService
{
    /// <summary>Licence attribute holding the encrypted id of the dongle the licence is bound to.</summary>
    internal const string KeyDongle = "Dongle";

    /// <summary>Licence attribute holding the dongle's licence key (the LicenseAttribute.DongleKey name).</summary>
    internal const string KeyDongleKey = nameof(INPUT.Lib.Common.Licensing.LicenseAttribute.DongleKey);
}
